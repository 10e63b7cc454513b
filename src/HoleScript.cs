/*
 * Rolls and applies what each hole in the run holds. ResetHole reads the hole's layer from its
 * height, the per-layer upgrade letters saved in PlayerPrefs and any tutorial override. From these
 * it picks an ability number, sizes the sprites and colliders, and switches on the child of
 * holeAbilityHolder with that number. EnterHole runs when HotObjectScript's full collider touches
 * the hole's water child; it plays the effect for that number and changes GameManager's heat,
 * currency, shield or speed values. Both methods end by setting the entered flag on
 * HoleTriggerScript, which decides whether leaving the hole untouched costs a flame.
 */
using System.Collections;
using UnityEngine;

public class HoleScript : MonoBehaviour
{
    public GameObject holeAbilityHolder;

    public SpriteRenderer waterSprite;
    public SpriteRenderer blackCircleSprite;
    public Color waterColor;
    public Color hotWaterColor;
    public Color diamondWaterColor;
    public Color hotWaterParticleColor;
    public Color diamondWaterParticleColor;
    public Animator hotWaterAnim;
    public SpriteRenderer hotWaterSpriteRenderer;
    public Animator coldWaterAnim;
    public Animator errorFlashAnimator;
    public Animator speedUpAnimator;
    public Animator slowDownAnimator;
    public Animator superSpeedUpAnimator;
    public Animator superSlowDownAnimator;

    public ParticleSystem hotWaterParticles;
    public ParticleSystem diamondWaterParticles;
    public ParticleSystem coinParticles;
    public ParticleSystem oneCoinParticles;
    public ParticleSystem oneDiamondParticles;
    /// <summary>
    /// Copy of this layer's mines upgrade level, taken in ResetHole; EnterHole plays red flag
    /// particles for 0, green for 1, and none for any other value.
    /// </summary>
    int flagColor;
    public ParticleSystem flagParticlesGreen;
    public ParticleSystem flagParticlesRed;
    public ParticleSystem chestParticles;
    public ParticleSystem coldWaterParticles;
    public ParticleSystem bombParticles1;
    public ParticleSystem bombParticles2;
    public ParticleSystem bombParticles3;

    public SpriteRenderer bombRenderer;
    public SpriteRenderer flagRenderer;
    public SpriteRenderer milestoneChestRenderer;
    public SpriteRenderer diamondSr1;
    public SpriteRenderer coinSr;
    public SpriteRenderer coinSr5;
    public SpriteRenderer coinSr10;
    public SpriteRenderer coinSr20;
    public SpriteRenderer coinSr50;

    public Sprite circle225x225;
    public Sprite circle200x200;
    public Sprite circle150x150;

    /// <summary>
    /// Ability number written by ResetHole and read by EnterHole: 1 hot water, 2 cold, 3 bomb, 4 to
    /// 8 coin tiers, 9 milestone flag or chest, 10 to 13 speed changes, 14 diamond. It is also the
    /// child index switched on under holeAbilityHolder, so that holder needs a child at every
    /// number used.
    /// </summary>
    int chosenAbility;
    /// <summary>
    /// Holds the HoleTriggerScript whose entered flag both EnterHole and ResetHole set.
    /// </summary>
    public GameObject enterTriggerHolder;


    /// <summary>
    /// Its final radius also sets the trigger box height at the end of ResetHole.
    /// </summary>
    public CircleCollider2D circleCol;
    public BoxCollider2D triggerBox;



    /// <summary>
    /// Each if tests a different value of chosenAbility, so only one block runs per call; 0 and 1
    /// both just switch the hot water animation and stop its particles.
    /// </summary>
    public void EnterHole()
    {
        if(chosenAbility == 0){
            hotWaterAnim.SetInteger("State", 1);
            hotWaterParticles.enableEmission = false;
        }

        if (chosenAbility == 1)
        {
            hotWaterAnim.SetInteger("State", 1);
            hotWaterParticles.enableEmission = false;
        }

        

        if (chosenAbility == 2)
        {
            SoundManager.instance.FailFunction();
            SoundManager.instance.ColdWaterSplashSound();
            errorFlashAnimator.SetInteger("State", 1);
            // Before the tutorial is done the hit goes to the tutorial handler and heat is left as
            // it is.
            if(GameManager.hasCompletedTutorial){
                GameManager.heatFloat -= 1;
                GameManager.instance.LoseFlame();
            }
            else{
                GameManager.instance.TutorialHitCold();
            }
            
            
            coldWaterParticles.Play();
            coldWaterAnim.SetInteger("State", 1);
            // This check runs even during the tutorial; with heat at 1 before the hit, 1 - 1 = 0
            // records Cold as the death reason.
            if (GameManager.heatFloat == 0)
            {
                GameManager.currentDeathReason = "Cold";
                GameManager.instance.cameraShake.SetTrigger("Shake");
             
            }
        }

        if (chosenAbility == 3)
        {
            // With no shield, a bomb after the tutorial sets heat to 0 and the reason to Mine;
            // with a shield, one shield is spent, the bomb hole is still recorded and heat is
            // untouched.
            if (GameManager.bombShieldAmount == 0){
                SoundManager.instance.FailFunction();
            SoundManager.instance.ExplosionSound();
            bombRenderer.enabled = false;
            // Starts the three bomb bursts in sequence through the coroutine below.
            StartCoroutine(BombParticlesOrder());
             hotWaterParticles.enableEmission = false;
            
             
                if(GameManager.hasCompletedTutorial){
                     GameManager.instance.InsertBombHole();
                     GameManager.heatFloat = 0;
                     GameManager.currentDeathReason = "Mine";
                }
                else{
                    GameManager.instance.TutorialHitMine(); 
                }
           
            GameManager.instance.cameraShake.SetTrigger("Shake");
            }
            else{
                GameManager.instance.LoseShield();
                 SoundManager.instance.ExplosionSound();
                bombRenderer.enabled = false;
            StartCoroutine(BombParticlesOrder());
            hotWaterParticles.enableEmission = false;
               GameManager.instance.InsertBombHole();
                 GameManager.bombShieldAmount -= 1;
               GameManager.instance.cameraShake.SetTrigger("Shake");
            }
        }

        if (chosenAbility == 4)
        {
            oneCoinParticles.Play();
            coinSr.enabled = false;
            SoundManager.instance.CoinSound();
            // Double coins doubles each tier: 1 becomes 2 here, and abilities 5 to 8 give 5/10,
            // 10/20, 20/40 and 50/100 the same way.
            if(GameManager.doubleCoinsActivated){
           GameManager.instance.ModifyCurrency(2); 
            }
            else{
                GameManager.instance.ModifyCurrency(1); 
            }
           
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;

        }

        if (chosenAbility == 5)
        {
            coinParticles.Play();
            coinSr5.enabled = false;
            SoundManager.instance.CoinSound();
            if(GameManager.doubleCoinsActivated){
            GameManager.instance.ModifyCurrency(10); 
            }
            else{
                GameManager.instance.ModifyCurrency(5); 
            }
            
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;

        }

        if (chosenAbility == 6)
        {
            coinParticles.Play();
            coinSr10.enabled = false;
            SoundManager.instance.CoinSound();
            if(GameManager.doubleCoinsActivated){
            GameManager.instance.ModifyCurrency(20); 
            }
            else{
                 GameManager.instance.ModifyCurrency(10); 
            }
            
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;

          
        }

        if (chosenAbility == 7)
        {
            coinParticles.Play();
            coinSr20.enabled = false;

            if(GameManager.doubleCoinsActivated){
            GameManager.instance.ModifyCurrency(40); 
            }
            else{
                GameManager.instance.ModifyCurrency(20); 
            }
            
            SoundManager.instance.CoinSound();
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;

          
        }

        if (chosenAbility == 8)
        {
            coinParticles.Play();
            coinSr50.enabled = false;
            if(GameManager.doubleCoinsActivated){
            GameManager.instance.ModifyCurrency(100); 
            }
            else{
                GameManager.instance.ModifyCurrency(50); 
            }
            SoundManager.instance.CoinSound();
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;
        }

        if (chosenAbility == 9)
        {
             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;

            // The chest is active only when ResetHole chose it for a milestone; otherwise the hole
            // shows the flag.
            if (milestoneChestRenderer.gameObject.activeInHierarchy)
            {
                milestoneChestRenderer.enabled = false;
                chestParticles.Play();
                SoundManager.instance.BoxSmashFunction();
                
               
            }
            else
            {
                if(flagColor == 0){
                    flagParticlesRed.Play();
                }
                if(flagColor == 1){
                    flagParticlesGreen.Play();
                }
                    
              

                flagRenderer.enabled = false;
            }
        }

        if (chosenAbility == 10)
        {
             GameManager.instance.cameraShake.SetTrigger("Shake");
            // Speed holes set GameManager's slow-down or speed-up amount: slow-down 0.25 here and
            // 0.35 for 12, speed-up 0.25 for 11 and 0.5 for 13.
            GameManager.slowDownFloat = 0.25f;
            SoundManager.instance.SlowDownFunction();
            slowDownAnimator.SetInteger("State", 1);
        }

        if (chosenAbility == 11)
        {
             GameManager.instance.cameraShake.SetTrigger("Shake");

            GameManager.speedUpFloat = 0.25f;
            SoundManager.instance.SpeedUpFunction();
            speedUpAnimator.SetInteger("State", 1);
        }

        if (chosenAbility == 12)
        {
             GameManager.instance.cameraShake.SetTrigger("Shake");

            GameManager.slowDownFloat = 0.35f;
            SoundManager.instance.SlowDownFunction();
            superSlowDownAnimator.SetInteger("State", 1);
        }

        if (chosenAbility == 13)
        {
            SoundManager.instance.ExplosionSound();
            GameManager.instance.cameraShake.SetTrigger("Shake");
            GameManager.speedUpFloat = 0.5f;
            SoundManager.instance.SpeedUpFunction();
            superSpeedUpAnimator.SetInteger("State", 1);
        }

        if (chosenAbility == 14)
        {
            oneDiamondParticles.Play();
            diamondSr1.enabled = false;
            SoundManager.instance.CoinSound();
            // Diamonds add 1 special currency and are not doubled by double coins.
            GameManager.instance.ModifySpecialCurrency(1);

             hotWaterAnim.SetInteger("State", 1);
              hotWaterParticles.enableEmission = false;
        }




        // Marking the hole as entered stops HoleTriggerScript from charging a flame when the hot
        // object later leaves its trigger.
        enterTriggerHolder.GetComponent<HoleTriggerScript>().SetEntered(true);
    }


    /// <summary>
    /// Plays the three bomb particle systems 0.01 seconds apart so the bursts start one after
    /// another.
    /// </summary>
    IEnumerator BombParticlesOrder()
    {
        bombParticles1.Play();
        yield return new WaitForSeconds(0.01f);
        bombParticles2.Play();
        yield return new WaitForSeconds(0.01f);
        bombParticles3.Play();
    }

    /// <summary>
    /// Rebuilds the hole for reuse. A milestone above 0 makes it a flag or chest hole,
    /// firstHoleOfLayer lets the speed upgrade replace the roll, and overrideTutorial values "Hot",
    /// "Cold", "Mine" or "Coins" pin the roll, while other strings leave it random. Steps run in
    /// order: ability, then size, booster bump, child activation and entered flag, each reading
    /// chosenAbility as the step before left it.
    /// </summary>
    public void ResetHole(int milestone, bool firstHoleOfLayer, string overrideTutorial)
    {



        errorFlashAnimator.SetInteger("State", 0);
        string holeSize = "Normal";


        // The first child is the water collider HotObjectScript tests by tag; it starts as Water,
        // and the branches below retag it HotWater, RockWater or BombWater, while coin and
        // milestone holes keep Water.
        transform.GetChild(0).gameObject.tag = "Water";



        // Every ability visual is switched off so only the chosen one shows.
        foreach (Transform child in holeAbilityHolder.transform)
        {
            child.gameObject.SetActive(false);
        }


        int whichAbilityInfo = Random.Range(0, 7);
        chosenAbility = whichAbilityInfo;
        // Colours, renderers and emission are restored because EnterHole and earlier rolls hide or
        // recolour them; child 0 is switched back on here, and the cold, bomb and speed branches
        // switch it off again.
        hotWaterSpriteRenderer.color = hotWaterColor;
        hotWaterParticles.startColor = hotWaterParticleColor;
        waterSprite.color = waterColor;
        coinSr.enabled = true;
        coinSr5.enabled = true;
        coinSr10.enabled = true;
        coinSr20.enabled = true;
        coinSr50.enabled = true;
        diamondSr1.enabled = true;
        flagRenderer.enabled = true;
        bombRenderer.enabled = true;
        milestoneChestRenderer.gameObject.SetActive(false);
        milestoneChestRenderer.enabled = false;
        blackCircleSprite.enabled = true;
        waterSprite.enabled = true;
        holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(true);
        hotWaterParticles.enableEmission = true;
        

        // Layer is the height in steps of 100 units, truncated and then made positive: y = -350
        // gives -3.5, cast to -3, layer 3.
        int whichLayerInfo = Mathf.Abs((int)(gameObject.transform.position.y / 100));
      
            // Integer Random.Range excludes the top, so layer 0 rolls 0 to 84 and layer 3 rolls 0
            // to 90; deeper layers add values at 74 and above, the bomb band.
            whichAbilityInfo = Random.Range(0, 85 + (whichLayerInfo * 2));


        // Each upgrade string holds one letter per layer, read at layer + 1 and turned into a
        // number by IntFromAlphabet; a string shorter than layer + 2 characters makes the indexer
        // throw.
        int upgradeFlagInfo = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesMines")[whichLayerInfo + 1].ToString());
        int upgradeSpeedInfo = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesSpeed")[whichLayerInfo + 1].ToString());
        int upgradeColdInfo = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesCold")[whichLayerInfo + 1].ToString());
        int upgradeHotInfo = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesHot")[whichLayerInfo + 1].ToString());

 flagColor = upgradeFlagInfo;

        // Tutorial overrides pin the roll inside one band: 0 hot, 50 cold, 65 coins, 75 bomb.
        // Milestone and bonus-layer holes ignore the roll, and 75 gives a bomb only when the mines
        // level is 0.
        if (overrideTutorial == "Hot")
        {
            whichAbilityInfo = 0;
        }
        if (overrideTutorial == "Cold")
        {
            whichAbilityInfo = 50;
        }
        if (overrideTutorial == "Mine")
        {
            whichAbilityInfo = 75;
        }
        if (overrideTutorial == "Coins")
        {
            whichAbilityInfo = 65;
        }


        // Milestone holes always get ability 9, with a red flag for mines level 0 and a green one
        // for level 1.
        if (milestone > 0)
        {
            chosenAbility = 9;
            if(upgradeFlagInfo == 0){
                flagRenderer.sprite = GameManager.instance.redFlag;
            }
            else if(upgradeFlagInfo == 1){
                flagRenderer.sprite = GameManager.instance.greenFlag;
            }

            // Every fifth layer shows a chest instead of the flag while the high score is below
            // that layer's depth: layer 10 with Hiscore 800 is under 1000, so the chest shows.
            if (whichLayerInfo % 5 == 0 && PlayerPrefs.GetInt("Hiscore") < whichLayerInfo * 100)
            {
                flagRenderer.enabled = false;
                milestoneChestRenderer.gameObject.SetActive(true);
                milestoneChestRenderer.enabled = true;
            }

            if (upgradeHotInfo == 1)
            {
                holeSize = "Big";
            }
            else
            {
                holeSize = "Normal";
            }
        }
        else
        {

            // On the bonus layer every hole is a coin hole; other layers split the roll into 0-40
            // hot, 41-60 cold, 61-73 coins and 74 and up bomb.
            if (whichLayerInfo != GameManager.bonusLayer)
            {
          


                

                if (whichAbilityInfo >= 0 && whichAbilityInfo <= 40)
                {
                    chosenAbility = 1;
                    transform.GetChild(0).gameObject.tag = "HotWater";

                    if (upgradeHotInfo == 1)
                    {
                        holeSize = "Big";
                    }
                    else
                    {
                        holeSize = "Normal";
                    }
                }

                if (whichAbilityInfo >= 41 && whichAbilityInfo <= 60)
                {
                    chosenAbility = 2;
                    transform.GetChild(0).gameObject.tag = "RockWater";
                    holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);
                    hotWaterParticles.enableEmission = false;

                    if (upgradeColdInfo == 1)
                    {
                        holeSize = "Small";
                    }
                    else
                    {
                        holeSize = "Normal";
                    }
                }

                if (whichAbilityInfo >= 61 && whichAbilityInfo <= 73)
                {
                    // The tier roll is 0 to 100 plus the layer, so deeper layers drift to richer
                    // tiers: 0-55 ability 4, 56-85 ability 5, 86-90 ability 6, 91-94 ability 7,
                    // 95-97 ability 8, above 97 diamond. A roll of 50 on layer 10 gives 60,
                    // ability 5.
                    int moneyAmountInfo = Random.Range(0, 101);

                    moneyAmountInfo += whichLayerInfo;

                    // Before the tutorial is done the amount is pinned to 60, so the tier is
                    // always 5.
                    if(GameManager.hasCompletedTutorial == false){
                        moneyAmountInfo = 60;
                    }

                    if (moneyAmountInfo <= 55)
                    {
                        chosenAbility = 4;
                    }
                    else if (moneyAmountInfo <= 85)
                    {
                        chosenAbility = 5;
                    }
                    else if (moneyAmountInfo <= 90)
                    {
                        chosenAbility = 6;
                    }
                    else if (moneyAmountInfo <= 94)
                    {
                        chosenAbility = 7;
                    }
                    else if (moneyAmountInfo <= 97)
                    {
                        chosenAbility = 8;
                    }
                    else
                    {
                        chosenAbility = 14;
                    }

                    if (upgradeHotInfo == 1)
                    {
                        holeSize = "Big";
                    }
                    else
                    {
                        holeSize = "Normal";
                    }
                }


                if (whichAbilityInfo >= 74)
                {
                    // Mines level 0 makes a bomb hole with the water and black circle hidden and a
                    // 0.8 radius; any other level rerolls 0 to 74 into hot (0-40), cold (41-50) or
                    // coins (51-74), so no bomb appears.
                    if (upgradeFlagInfo == 0)
                    {
                        circleCol.radius = 0.8f;
                        chosenAbility = 3;
                        blackCircleSprite.enabled = false;
                        waterSprite.enabled = false;
                        hotWaterParticles.enableEmission = false;
                        holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(0).gameObject.tag = "BombWater";

                        holeSize = "Normal";
                    }
                    else
                    {
                        whichAbilityInfo = Random.Range(0, 75);
                        if (whichAbilityInfo >= 0 && whichAbilityInfo <= 40)
                        {
                            chosenAbility = 1;
                            transform.GetChild(0).gameObject.tag = "HotWater";

                            if (upgradeHotInfo == 1)
                            {
                                holeSize = "Big";
                            }
                            else
                            {
                                holeSize = "Normal";
                            }
                        }

                        if (whichAbilityInfo >= 41 && whichAbilityInfo <= 50)
                        {
                            chosenAbility = 2;
                            transform.GetChild(0).gameObject.tag = "RockWater";
                            holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);
                            hotWaterParticles.enableEmission = false;

                            if (upgradeColdInfo == 1)
                            {
                                holeSize = "Small";
                            }
                            else
                            {
                                holeSize = "Normal";
                            }
                        }

                        if (whichAbilityInfo >= 51)
                        {
                            // Same tier table as above, without the tutorial pin.
                            int moneyAmountInfo = Random.Range(0, 101);
                            moneyAmountInfo += whichLayerInfo;

                            if (moneyAmountInfo <= 55)
                            {
                                chosenAbility = 4;
                            }
                            else if (moneyAmountInfo <= 85)
                            {
                                chosenAbility = 5;
                            }
                            else if (moneyAmountInfo <= 90)
                            {
                                chosenAbility = 6;
                            }
                            else if (moneyAmountInfo <= 94)
                            {
                                chosenAbility = 7;
                            }
                            else if (moneyAmountInfo <= 97)
                            {
                                chosenAbility = 8;
                            }
                            else
                            {
                                chosenAbility = 14;
                            }

                            if (upgradeHotInfo == 1)
                            {
                                holeSize = "Big";
                            }
                            else
                            {
                                holeSize = "Normal";
                            }
                        }
                    }
                }
            }
            else
            {
                // Bonus-layer tier roll, same table as above.
                int moneyAmountInfo = Random.Range(0, 101);

                moneyAmountInfo += whichLayerInfo;

                if (moneyAmountInfo <= 55)
                {
                    chosenAbility = 4;
                }
                else if (moneyAmountInfo <= 85)
                {
                    chosenAbility = 5;
                }
                else if (moneyAmountInfo <= 90)
                {
                    chosenAbility = 6;
                }
                else if (moneyAmountInfo <= 94)
                {
                    chosenAbility = 7;
                }
                else if (moneyAmountInfo <= 97)
                {
                    chosenAbility = 8;
                }
                else
                {
                    chosenAbility = 14;
                }

                if (upgradeHotInfo == 1)
                {
                    holeSize = "Big";
                }
                else
                {
                    holeSize = "Normal";
                }
            }

        }

        // For the first hole of a layer, speed level 0 or 1 forces hot water, 2 slow-down (10), 3
        // speed-up (11), 4 stronger slow-down (12) and 5 stronger speed-up (13), replacing any
        // earlier choice including a milestone; other levels keep it.
        if (firstHoleOfLayer)
        {
            if (upgradeSpeedInfo <= 1)
            {
                chosenAbility = 1;

                // The hot case restores the sprites, radius and tag a bomb roll may have changed.
                waterSprite.enabled = true;
                hotWaterParticles.enableEmission = true;
            
                blackCircleSprite.enabled = true;
                holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(true);
                circleCol.radius = 1;

                transform.GetChild(0).gameObject.tag = "HotWater";

                if (upgradeHotInfo == 1)
                {
                    holeSize = "Big";
                }
                else
                {
                    holeSize = "Normal";
                }
            }

            if (upgradeSpeedInfo == 2)
            {
                chosenAbility = 10;
                blackCircleSprite.enabled = false;
                waterSprite.enabled = false;
                hotWaterParticles.enableEmission = false;
                holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);

                holeSize = "Normal";
            }

            if (upgradeSpeedInfo == 3)
            {
                chosenAbility = 11;
                blackCircleSprite.enabled = false;
                waterSprite.enabled = false;
                hotWaterParticles.enableEmission = false;
                holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);

                holeSize = "Normal";
            }

            if (upgradeSpeedInfo == 4)
            {
                chosenAbility = 12;
                blackCircleSprite.enabled = false;
                waterSprite.enabled = false;
                hotWaterParticles.enableEmission = false;
                holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);

                holeSize = "Normal";
            }

            if (upgradeSpeedInfo == 5)
            {
                chosenAbility = 13;
                blackCircleSprite.enabled = false;
                waterSprite.enabled = false;
                hotWaterParticles.enableEmission = false;
                holeAbilityHolder.transform.GetChild(0).gameObject.SetActive(false);

                holeSize = "Normal";
            }
        }



        // Size sets the black circle sprite, one scale for the water and both water animations,
        // and the radius: Normal 1 (0.8 for a bomb), Small 0.88, Big 1.13. Big comes only from hot
        // level 1 on hot, coin and milestone holes, Small only from cold level 1 on cold holes.
        if(holeSize == "Normal"){
            blackCircleSprite.sprite = circle200x200;
        waterSprite.gameObject.transform.localScale = new Vector2(0.9546497f,0.9546497f);
        coldWaterAnim.gameObject.transform.localScale = new Vector2(0.9546497f,0.9546497f);
        hotWaterAnim.gameObject.transform.localScale = new Vector2(0.9546497f,0.9546497f);
            circleCol.radius = 1;
            if(chosenAbility == 3){
                circleCol.radius = 0.8f;
            }
           
        }
        if(holeSize == "Small"){
             blackCircleSprite.sprite = circle150x150;
        waterSprite.gameObject.transform.localScale = new Vector2(0.8324131f,0.8324131f);
        coldWaterAnim.gameObject.transform.localScale = new Vector2(0.8324131f,0.8324131f);
        hotWaterAnim.gameObject.transform.localScale = new Vector2(0.8324131f,0.8324131f);
            circleCol.radius = 0.88f;
        }
        if(holeSize == "Big"){
            blackCircleSprite.sprite = circle225x225;
             waterSprite.gameObject.transform.localScale = new Vector2(1.082929f,1.082929f);
        coldWaterAnim.gameObject.transform.localScale = new Vector2(1.082929f,1.082929f);
        hotWaterAnim.gameObject.transform.localScale = new Vector2(1.082929f,1.082929f);
        circleCol.radius = 1.13f;
        }

        // Diamond holes tint the hot water and its particles.
        if (chosenAbility == 14)
        {
            hotWaterSpriteRenderer.color = diamondWaterColor;
            hotWaterParticles.startColor = diamondWaterParticleColor;
        }

        // Booster 3 lifts a coin hole one tier; the else-if chain moves it one step only, so 4
        // becomes 5 but not 6, while 8 and 14 stay.
        if(GameManager.booster3activated){
             if (chosenAbility == 4)
        {
            chosenAbility = 5;
        }
            else if (chosenAbility == 5)
        {
           chosenAbility = 6;
        }
            else if (chosenAbility == 6)
        {
            chosenAbility = 7;
        }
            else if (chosenAbility == 7)
        {
           chosenAbility = 8;
        }
        }

        // Trigger height follows the final collider diameter: radius 1.13 gives 2.26.
        triggerBox.size = new Vector2(triggerBox.size.x, circleCol.radius*2);
        // Runs after the booster so the lifted tier's visual is the one shown.
        holeAbilityHolder.transform.GetChild(chosenAbility).gameObject.SetActive(true);
        // Cold, bomb, speed and diamond holes start as entered, so passing them untouched costs
        // nothing; hot, coin and milestone holes start unentered and cost a flame if the hot
        // object leaves without entering.
        if (chosenAbility == 2 || chosenAbility == 3 || chosenAbility == 10 || chosenAbility == 11 || chosenAbility == 12 || chosenAbility == 13 || chosenAbility == 14)
        {
            enterTriggerHolder.GetComponent<HoleTriggerScript>().SetEntered(true);
        }
        else
        {
            enterTriggerHolder.GetComponent<HoleTriggerScript>().SetEntered(false);
        }

    }
}
