/*
 * Runs one game's descent each frame and keeps the on-screen counters in step with the stored
 * amounts. While gameOn holds, Update reads the hot object's y, advances the tutorial and hiscore
 * markers, tints the object by heat, and raises speed once per 100 units of depth. The same depth
 * count calls SpawnBackgrounds(false), which recycles the shallowest of three background tiles.
 * EndGame is called once heat reaches zero. The Modify methods change a stored amount, save it in
 * PlayerPrefs and start a counting animation. That animation is a coroutine started by name, which
 * reschedules itself and reads the fields its starter method seeded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public partial class GameManager : MonoBehaviour
{
    //Background Manager
    public void SpawnBackgrounds(bool start)
    {
        // Start layout: three tiles 100 units apart at y -100, -200 and -300. The four child
        // sprites of each tile are tinted with the backgroundColors entry equal to that tile's
        // depth divided by 100, or with bonusLayerColor when bonusLayer names that depth. Calling
        // SetAsLastSibling in the order 1, 2, 3 leaves background1 first among them, so it is the
        // child 0 that the recycle branch picks first.
        if (start)
        {
            background1.transform.position = new Vector2(0,-100);
            background1.transform.SetAsLastSibling();
            background1.transform.GetChild(0).GetComponent<SpriteRenderer>().color = backgroundColors[1];
            background1.transform.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[1];
            background1.transform.GetChild(2).GetComponent<SpriteRenderer>().color = backgroundColors[1];
            background1.transform.GetChild(3).GetComponent<SpriteRenderer>().color = backgroundColors[1];
            
            background2.transform.position = new Vector2(0,-200);
            background2.transform.SetAsLastSibling();
            if (bonusLayer != 2)
            {
                background2.transform.GetChild(0).GetComponent<SpriteRenderer>().color = backgroundColors[2];
                background2.transform.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[2];
                background2.transform.GetChild(2).GetComponent<SpriteRenderer>().color = backgroundColors[2];
                background2.transform.GetChild(3).GetComponent<SpriteRenderer>().color = backgroundColors[2];
            }
            else
            {
                Debug.Log("LOL");
                background2.transform.GetChild(0).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background2.transform.GetChild(1).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background2.transform.GetChild(2).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background2.transform.GetChild(3).GetComponent<SpriteRenderer>().color = bonusLayerColor;
            }
            
            background3.transform.position = new Vector2(0,-300);
            background3.transform.SetAsLastSibling();
            if (bonusLayer != 3)
            {
                background3.transform.GetChild(0).GetComponent<SpriteRenderer>().color = backgroundColors[3];
                background3.transform.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[3];
                background3.transform.GetChild(2).GetComponent<SpriteRenderer>().color = backgroundColors[3];
                background3.transform.GetChild(3).GetComponent<SpriteRenderer>().color = backgroundColors[3];
            }
            else
            {
                background3.transform.GetChild(0).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background3.transform.GetChild(1).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background3.transform.GetChild(2).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                background3.transform.GetChild(3).GetComponent<SpriteRenderer>().color = bonusLayerColor;
            }

            

            // deepestBackground matches the y of the lowest tile. currentBackground and
            // currentLayer are the counters Update compares with the object's whole-hundreds
            // depth. With currentBackground at 2, the first recycle happens when the object
            // reaches y -300.
            deepestBackground = -300;
            currentBackground = 2;
            currentLayer = 0;
            // The tiles are reused across games, so both branches set the active state explicitly.
            // During the tutorial, children 0, 2 and 3 are hidden and child 1 gets
            // backgroundColors[0]. Otherwise the three children are switched back on, and child 1
            // keeps the per-depth tint set above.
            if (!hasCompletedTutorial)
            {
                background1.transform.GetChild(0).gameObject.SetActive(false);
                background1.transform.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[0];
                background1.transform.GetChild(2).gameObject.SetActive(false);
                background1.transform.GetChild(3).gameObject.SetActive(false);
                
                background2.transform.GetChild(0).gameObject.SetActive(false);
                background2.transform.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[0];
                background2.transform.GetChild(2).gameObject.SetActive(false);
                background2.transform.GetChild(3).gameObject.SetActive(false);
                
                background3.transform.GetChild(0).gameObject.SetActive(false);
                background3.transform.GetChild(1).GetComponent<SpriteRenderer>().color =backgroundColors[0]; 
                background3.transform.GetChild(2).gameObject.SetActive(false);
                background3.transform.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                background1.transform.GetChild(0).gameObject.SetActive(true);
                background1.transform.GetChild(2).gameObject.SetActive(true);
                background1.transform.GetChild(3).gameObject.SetActive(true);
                
                background2.transform.GetChild(0).gameObject.SetActive(true);
                background2.transform.GetChild(2).gameObject.SetActive(true);
                background2.transform.GetChild(3).gameObject.SetActive(true);
                
                background3.transform.GetChild(0).gameObject.SetActive(true);
                background3.transform.GetChild(2).gameObject.SetActive(true);
                background3.transform.GetChild(3).gameObject.SetActive(true);
            }
            
        }
        else
        {
            
            
            // Takes the first child of backgroundHolder and moves it to the end of the sibling
            // order. It is then re-tinted and placed 100 units below the current deepest tile.
            // Example: after the start layout, deepestBackground goes from -300 to -400,
            // currentBackground goes from 2 to 3, and the tile lands at -400.
            Transform previousBackground = backgroundHolder.transform.GetChild(0);
            previousBackground.SetAsLastSibling();
            deepestBackground -= 100;
            currentBackground += 1;
            
            // The color index equals the new tile's depth divided by 100, matching the start
            // layout (the tile at -400 gets index 4). Past the end of the list, every deeper tile
            // reuses the last color.
            int backgroundSpriteIndex = currentBackground + 1;
            if (backgroundSpriteIndex >= backgroundColors.Count)
            {
                backgroundSpriteIndex = backgroundColors.Count - 1;
            }
            previousBackground.GetChild(0).GetComponent<SpriteRenderer>().color = backgroundColors[backgroundSpriteIndex];
            previousBackground.GetChild(1).GetComponent<SpriteRenderer>().color = backgroundColors[backgroundSpriteIndex];
            previousBackground.GetChild(2).GetComponent<SpriteRenderer>().color = backgroundColors[backgroundSpriteIndex];
            previousBackground.GetChild(3).GetComponent<SpriteRenderer>().color = backgroundColors[backgroundSpriteIndex];
            
            // bonusLayer is counted on the same depth-in-hundreds scale as the color index. The
            // bonus tint therefore overrides the normal tint only for that one tile.
            if (currentBackground+1 == bonusLayer)
            {
                Debug.Log((currentBackground-1)+"  "+bonusLayer);

                previousBackground.GetChild(0).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                previousBackground.GetChild(1).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                previousBackground.GetChild(2).GetComponent<SpriteRenderer>().color = bonusLayerColor;
                previousBackground.GetChild(3).GetComponent<SpriteRenderer>().color = bonusLayerColor;
            }
            
            // The tile is moved after its tint is set, so it appears at its new depth already
            // colored.
            previousBackground.position = new Vector2(0,deepestBackground);

        }
    }
    
    //Move
    private void Update()
    {
        // Everything inside this block runs only during a game. The camera follow after it runs
        // every frame.
        if (gameOn)
        {
            // The object descends, so every depth threshold below is a negative y.
            objectYpos = hotObjectHolder.transform.position.y;
            // Fires once per game, when the object first reaches y -10. It hides the second
            // booster hint and returns all three booster holder animators to State 0. The flag
            // keeps this from repeating every frame.
            if (!checkedY10thisgame)
            {
                if (objectYpos <= -10)
                {
                    booster2HintHolder.SetActive(false);
                    checkedY10thisgame = true;
                    visionBoosterHolderAnimator.SetInteger("State", 0);
                    shieldBoosterHolderAnimator.SetInteger("State", 0);
                    wealthBoosterHolderAnimator.SetInteger("State",0);
                }
            }

            // Each phase has three thresholds: animate the current line, show the next line, then
            // call NextTutorialPhase. These are separate ifs rather than else-ifs, so a phase
            // value changed inside one block is already seen by the later blocks in the same
            // frame. The SetInteger and SetActive calls repeat every frame while the object stays
            // past a threshold.
            if (!hasCompletedTutorial)
            {
                if (tutorialPhaseInteger == 1)
                {
                    if (objectYpos <= -4.5)
                    {
                        tutorialLine1animator.SetInteger("State", 1);
                    }

                    if (objectYpos <= -13)
                    {
                        tutorialLine2.SetActive(true);
                    }

                    if (objectYpos <= -23)
                    {
                        NextTutorialPhase();
                    }
                }

                if (tutorialPhaseInteger == 2)
                {
                    if (objectYpos <= -25)
                    {
                        tutorialLine2animator.SetInteger("State", 1);
                    }

                    if (objectYpos <= -55)
                    {
                        tutorialLine3.SetActive(true);
                    }

                    if (objectYpos <= -65)
                    {
                        NextTutorialPhase();
                    }
                }

                if (tutorialPhaseInteger == 3)
                {
                    if (objectYpos <= -67)
                    {
                        tutorialLine3animator.SetInteger("State", 1);
                    }

                    if (objectYpos <= -98.6)
                    {
                        tutorialLine4.SetActive(true);
                    }

                    if (objectYpos <= -108.6)
                    {
                        NextTutorialPhase();
                    }
                }

                if (tutorialPhaseInteger == 4)
                {
                    if (objectYpos <= -110.6)
                    {
                        tutorialLine4animator.SetInteger("State", 1);
                    }

                    if (objectYpos <= -140)
                    {
                        tutorialLine5.SetActive(true);
                    }

                    if (objectYpos <= -150)
                    {
                        NextTutorialPhase();
                    }
                }
            }
            
            // oldHiscore is a positive depth, so it is negated before the compare. Example:
            // oldHiscore 250 triggers at y -250. The crown sprite and sound then fire once,
            // guarded by crossedHiscoreThisGame.
            if (!crossedHiscoreThisGame)
            {
                if (objectYpos <= -oldHiscore)
                {
                    crossedHiscoreThisGame = true;
                    hiscoreCrownImage.sprite = hiscoreCrown;
                    SoundManager.instance.ReachedHiscore();
                }
            }

            // The displayed heat moves toward the real heat at 3 units per second, so a one-point
            // change takes about a third of a second to show. Near the target it settles within
            // one frame's step.
            if (heatFloat > visualHeatFloat)
            {
                visualHeatFloat += 3f * Time.deltaTime;
            }
            if (heatFloat < visualHeatFloat)
            {
                visualHeatFloat -= 3f * Time.deltaTime;
            }


            // With r = visualHeatFloat / maxHeatInGame, r = 0 gives a grey of 105/255 on all
            // channels, and r = 1 gives R 255 with G and B at 85. Example: r = 0.5 gives R 180, G
            // 95 and B 95.
            steelBarR = (105+(150*(visualHeatFloat/maxHeatInGame))) / 255f;
            steelBarG = (105+(-20*(visualHeatFloat/maxHeatInGame))) / 255f;
            steelBarB = (105+(-20*(visualHeatFloat/maxHeatInGame))) / 255f;

            
           hotObjectSprite.color = new Color(steelBarR,steelBarG,steelBarB,1);

           // The particle rate scales linearly with r, from 0 up to 20 at full heat.
           meltingParticles.emissionRate = 20*(visualHeatFloat / maxHeatInGame);

            
            // Movement, background recycling and speed-ups happen only while heat is positive. The
            // score text and the end check below still run when heat is zero.
            if (heatFloat > 0)
            {
                //Moving
                    //Check for backgrounds spawnning
                    float levelAbsolute =Mathf.Abs((int) (hotObjectHolder.transform.position.y / 100));
                    // currentBackground rises by one per call, so at most one tile is recycled per
                    // frame.
                    if (levelAbsolute > currentBackground)
                    {
                        SpawnBackgrounds(false);
                    }
                    
                    // This runs at most once per frame, when depth passes the next hundred. The
                    // listed speedIncreases are used first, by layer index. After the list runs
                    // out, each layer adds 0.25 up to layer 30, then 0.1 up to layer 40, and
                    // nothing deeper. Example: entering y -100 with currentLayer 0 adds
                    // speedIncreases[0].
                    if (levelAbsolute > currentLayer)
                {
                    if (speedIncreases.Count > currentLayer)
                    {
                     universalSpeed += speedIncreases[currentLayer];    
                    }
                    else
                    {
                        if (currentLayer <= 30)
                        {
                            universalSpeed += 0.25f;
                        }
                        else
                        {
                            if (currentLayer <= 40)
                            {
                                universalSpeed += 0.1f;
                            }
                        }
                    }
                    currentLayer++;
                }


                    // Both ramps rise at 0.33 per second, so going from 0 to full takes about
                    // three seconds. A value that steps past 1 is set back to exactly 1 on the
                    // next frame.
                    if (pauseSmoothener < 1)
                    {
                        pauseSmoothener +=  0.33f*Time.deltaTime;
                    }
                    else
                    {
                        pauseSmoothener = 1;
                    }
                    
                    

                    if (startSlowFloat < 1)
                    {
                        startSlowFloat += 0.33f*Time.deltaTime;
                    }
                    else
                    {
                        startSlowFloat = 1;
                    }


                    // Speed-up and slow-down effects decay linearly at 0.03 per second. Example:
                    // 0.3 fades out in 10 seconds. A value that dips below zero is set to 0 on the
                    // next frame.
                    if (speedUpFloat > 0)
                    {
                        speedUpFloat -= 0.03f*Time.deltaTime;
                    }
                    else
                    {
                        speedUpFloat = 0;
                    }

                    if (slowDownFloat > 0)
                    {
                        slowDownFloat -= 0.03f*Time.deltaTime;
                    }
                    else
                    {
                        slowDownFloat = 0;
                    }



                    
                    


                    // All factors multiply together, so any of them at zero stops movement.
                    // Example: universalSpeed 4 with every factor neutral gives 4 units per second
                    // down. Adding speedUpFloat 0.5 gives 6. Sideways speed adds 0.33 to the base
                    // before scaling, so the same case gives 4.33.
                    float downSpeed =  universalSpeed*startSlowFloat*(1+speedUpFloat)*(1-slowDownFloat)*pauseSmoothener;
                    float sideSpeed = (universalSpeed+0.33f) * startSlowFloat*(1+speedUpFloat)*(1-slowDownFloat)*pauseSmoothener;

                    if (freeFall)
                    {
                        if (inHotWater)
                        {
                        }
                        // The free-fall bonus grows at 200 per second, so it hits its cap of 5 in
                        // about 0.025 seconds. It is added to the descent speed after the
                        // multipliers, so pauses and slow-downs do not scale it. It resets to 0 as
                        // soon as freeFall is off.
                        freeFallSpeedBonus += 200f*Time.deltaTime;
                        if (freeFallSpeedBonus > 5)
                        {
                            freeFallSpeedBonus = 5;
                        }

                        downSpeed += freeFallSpeedBonus;
                    }
                    else
                    {
                        
                        freeFallSpeedBonus = 0;
                        if (inRock)
                        {
                        }
                    }

                        
                        // Only the translation is skipped while paused. The ramps, decays and
                        // layer speed-ups above still advance.
                        if (!gamePaused)
                        {
                            hotObjectHolder.transform.Translate(Vector3.down * downSpeed * Time.deltaTime);
   
                        }
                        
                    
                    
                    // Holding the pointer in the right half of the viewport moves right; the left
                    // half, including exactly 0.5, moves left. The mouse and the A and D keys each
                    // translate independently. Holding A and D together cancels out, and a key
                    // plus the mouse on the same side doubles the move.
                    if (Input.GetMouseButton(0))
                    {
                        if (ableToControl && !gamePaused)
                        
                        {
                            if(Camera.main.ScreenToViewportPoint(Input.mousePosition).x > 0.5f)
                            {
                                hotObjectHolder.transform.Translate(Vector3.right * sideSpeed*Time.deltaTime);
                            }
                            else
                            {
                                hotObjectHolder.transform.Translate(Vector3.left * sideSpeed*Time.deltaTime);
                            }
            
                        }
                        
                        
                    }

                    if (Input.GetKey(KeyCode.A))
                    {
                        if (ableToControl && !gamePaused)
                        {
                            hotObjectHolder.transform.Translate(Vector3.left * sideSpeed * Time.deltaTime);
   
                        }
                            
                    }
                    if (Input.GetKey(KeyCode.D))
                    {
                        if (ableToControl && !gamePaused)
                        {
                            hotObjectHolder.transform.Translate(Vector3.right * sideSpeed * Time.deltaTime);
   
                        }
                    }
                    

            }
                
                
            // The score is the rounded depth. Example: y -123.6 shows 124.
            hiscoreAmountText.text = Mathf.Round(-hotObjectHolder.transform.position.y)+"";

            if (heatFloat <= 0 && gameOn)
            {
                EndGame();
            }
        }


        // The Lerp factor is 200 times the frame time. Lerp clamps it to 1 for any frame of 5 ms
        // or longer, so the camera effectively snaps to the object. The next line then pins x to 0
        // and z to -10, so only the vertical follow remains.
        cameraHolder.transform.position = Vector3.Lerp(cameraHolder.transform.position, new Vector2(hotObjectHolder.transform.position.x, hotObjectHolder.transform.position.y), 200*Time.deltaTime);
        cameraHolder.transform.position = new Vector3(0,cameraHolder.transform.position.y,-10);

    }

    public void CoolParticles()
    {
        coolParticles.Play();
    }
    
//Heat Flames
    public void UpdateTemperatureFlames()
    {
        // The item at list index i is shown when the value is at least i + 1. Example: heatFloat
        // 2.5 shows indices 0 and 1. Bomb shields follow the same rule with bombShieldAmount.
        // IndexOf returns the first match, so an object listed twice is judged by its first index.
        foreach (GameObject temperatureFlame in temperatureFlames)
        {

            if (heatFloat >= temperatureFlames.IndexOf(temperatureFlame) + 1)
            {
                
                temperatureFlame.SetActive(true);
            }
            else
            {
                
                temperatureFlame.SetActive(false);
            }  
        }
        
        foreach (GameObject bombShield in bombShields)
        {

            if (bombShieldAmount >= bombShields.IndexOf(bombShield) + 1)
            {
                
                bombShield.SetActive(true);
            }
            else
            {
                
                bombShield.SetActive(false);
            }  
        }
    }

    /// <summary>
    /// Each match overwrites the previous one, so the last active flame in list order still at
    /// Animator State 0 is chosen. Setting State 1 at once stops a second call within the
    /// 0.5-second disable delay from picking the same flame. Afterwards the desiredX of every flame
    /// moves by +20 and of every shield by -20.
    /// </summary>
    public void LoseFlame()
    {
        GameObject toLose = null;
        foreach (GameObject temperatureFlame in temperatureFlames)
        {
            if (temperatureFlame.activeInHierarchy)
            {
                if (temperatureFlame.GetComponent<Animator>().GetInteger("State") == 0)
                {  
                    toLose = temperatureFlame;
                }
            }        
        }
        
        toLose.GetComponent<Animator>().SetInteger("State", 1);

        StartCoroutine(DisableFlameAfter(toLose));
        
        
        foreach (GameObject temperatureFlame in temperatureFlames)
        {

            temperatureFlame.GetComponent<FlameBombElement>().desiredX += 20;
                
        }
        
        foreach (GameObject bombShield in bombShields)
        {

                 
             bombShield.GetComponent<FlameBombElement>().desiredX -= 20;
        }
        
    }

    /// <summary>
    /// Waits 0.5 seconds before hiding the object, giving the State 1 animation time to play.
    /// </summary>
    IEnumerator DisableFlameAfter(GameObject g)
    {
        yield return new WaitForSeconds(0.5f);
        g.SetActive(false);
        
    }
    
    /// <summary>
    /// The shield is chosen the same way as in LoseFlame. Here, though, both the flames and the
    /// shields move their desiredX by +20.
    /// </summary>
    public void LoseShield()
    {
        GameObject toLose = null;
        foreach (GameObject bombShield in bombShields)
        {
            if (bombShield.activeInHierarchy)
            {
                if (bombShield.GetComponent<Animator>().GetInteger("State") == 0)
                {  
                    toLose = bombShield;
                }
            }        
        }
        
        toLose.GetComponent<Animator>().SetInteger("State", 1);

       StartCoroutine(DisableShieldAfter(toLose));
        
        
        
       foreach (GameObject temperatureFlame in temperatureFlames)
        {

            temperatureFlame.GetComponent<FlameBombElement>().desiredX += 20;
                
        }
        
        foreach (GameObject bombShield in bombShields)
        {

            bombShield.GetComponent<FlameBombElement>().desiredX += 20;
        }
        
    }
    IEnumerator DisableShieldAfter(GameObject g)
    {
        yield return new WaitForSeconds(0.5f);
        g.SetActive(false);
    }
    
    
    //Currency Changes
    
    public void AddMoneyVisually(int moneyAmount)
    {
        // A zero amount does nothing. The currency field has already changed when this runs, so
        // subtracting the amount gives the value shown before the change, and the count starts
        // from there. Both sign branches compute that start value the same way; only the direction
        // flag differs.
        if (moneyAmount != 0)
        {
            amountToAddMoney = moneyAmount;
            amountLeftToAddMoney = moneyAmount;
            
            if (amountToAddMoney > 0)
            {
                amountOfMoneyChanging = currency - amountToAddMoney;
                addingMoney = true;
            }
            else
            {
                amountOfMoneyChanging = currency - amountToAddMoney;
                addingMoney = false;
            }

            // If a count is still running, the display jumps to the current total and the pending
            // tick is stopped. That tick can only be found by StopCoroutine because it was started
            // by its string name. The new count then starts 0.01 seconds later from its own start
            // value.
            if (currentlyAddingMoneyVisually)
            {
                UpdateMoney(currency, false, false);
                currentlyAddingMoneyVisually = true;
                StopCoroutine("MoneyWaitForX");
            }
            StartCoroutine("MoneyWaitForX", 0.01f);
            currentlyAddingMoneyVisually = true;

        }
    }

    private IEnumerator MoneyWaitForX(float delay)
    {
        currentlyAddingMoneyVisually = true;
        yield return new WaitForSeconds(delay);
        


        // The step size shrinks as the remainder shrinks: over 100000 uses 55555, over 10000 uses
        // 5555, over 1000 uses 555, over 100 uses 55, 10 to 100 uses 5, and under 10 uses 1.
        // Example for +250: the remainder goes 250, 195, 140, 85, then drops by 5 until under 10,
        // then by 1.
        int step = 0;

        if (Mathf.Abs(amountLeftToAddMoney) > 100000)
        {
            step = 55555;
        }
        else    if (Mathf.Abs(amountLeftToAddMoney) > 10000)
        {
            step = 5555;
        }
        else if(Mathf.Abs(amountLeftToAddMoney) > 1000)
        {
            step = 555;
        }

        else if( Mathf.Abs(amountLeftToAddMoney) > 100)
        {
            step = 55;
        }else
        if (Mathf.Abs(amountLeftToAddMoney) >= 10)
        {
            step = 5;
        }

        if (Mathf.Abs(amountLeftToAddMoney) < 10)
        {
            step = 1;
        }



        if (addingMoney)
        {
            amountLeftToAddMoney -= step;
            amountOfMoneyChanging +=  step;            
        }
        else
        {
            amountLeftToAddMoney += step;
            amountOfMoneyChanging -=  step;           
        }


        ActivateMoneyAddItem();
        // The flag clears before the next tick is scheduled; that tick sets it again, so it stays
        // set until the chain ends and a new count stops the waiting tick.
        currentlyAddingMoneyVisually = false;

        // The chain ends by comparing the running value with the real total, not by the remainder
        // reaching zero. The last step may overshoot, but the final tick always shows the exact
        // total. The wait between ticks is 0.5 divided by the amount and the step. For +250 with
        // step 55 that is about 0.00004 seconds, so a tick effectively runs every frame.
        if (addingMoney)
        {
            if (amountOfMoneyChanging < currency)
            {
                // Gains go through the delayed path, so each shown number lags its tick by 0.3
                // seconds. Losses further down update the text and play the sound at once.
                UpdateMoney(amountOfMoneyChanging, true, false);
                float waitTime = Mathf.Abs(0.5f / amountToAddMoney / step);                
               StartCoroutine("MoneyWaitForX", waitTime);
               
            }
            else
            {
                UpdateMoney(currency, true, false);
            }
        }
        else
        {
            if (amountOfMoneyChanging > currency)
            {
                UpdateMoney(amountOfMoneyChanging, false, true);
                float waitTime = Mathf.Abs(0.5f / amountToAddMoney / step);
                StartCoroutine("MoneyWaitForX", waitTime);
            }
            else
            {
                UpdateMoney(currency, false, true);
            }
        }
    }

    public void ActivateMoneyAddItem()
    {
        // Uses the first inactive item in the pool and stops there, so each tick shows at most one
        // item. If all items are busy, none is shown. Each shown item hides itself after 0.5
        // seconds.
        foreach (GameObject addMoneyItem in addMoneyItems)
        {
            if (!addMoneyItem.activeInHierarchy)
            {
                addMoneyItem.SetActive(true);
                StartCoroutine(DeActivateObjectWithDelay(addMoneyItem));
                if (addingMoney)
                {
                    // Random.Range with integers excludes the upper bound. Gains pick animation 1
                    // to 4 and losses pick 1 to 3, so every branch can be reached.
                    int animationNumber = Random.Range(1, 5);
                    if (animationNumber == 1)
                    {
                       addMoneyItem.GetComponent<Animation>().Play("EarnItemAnimation1"); 
                    }
                    else if(animationNumber == 2)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("EarnItemAnimation2");
                        
                    }
                    else if(animationNumber == 3)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("EarnItemAnimation3");
                        
                    }
                    else if(animationNumber == 4)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("EarnItemAnimation4");
                        
                    }
                }
                else
                {
                    int animationNumber = Random.Range(1, 4);
                    if (animationNumber == 1)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("LoseItemAnimation1"); 
                    }
                    else if(animationNumber == 2)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("LoseItemAnimation2");
                        
                    }
                    else if(animationNumber == 3)
                    {
                        addMoneyItem.GetComponent<Animation>().Play("LoseItemAnimation3");
                        
                    }
                }
                break;
            }
        }
        
    }

    
    
    
    //Diamond
    public void AddDiamondsVisually(int diamondsAmount)
    {
        // Same counting scheme as the money counter, applied to specialCurrency and its own set of
        // fields and coroutine name. The two counters can therefore run at the same time without
        // stopping each other.
        if (diamondsAmount != 0)
        {
            amountToAddDiamonds = diamondsAmount;
            amountLeftToAddDiamonds = diamondsAmount;

            if (amountToAddDiamonds > 0)
            {
                
                amountOfDiamondsChanging = specialCurrency - amountToAddDiamonds;
                addingDiamonds = true;
            }
            else
            {
                
                amountOfDiamondsChanging = specialCurrency - amountToAddDiamonds;
                addingDiamonds = false;
            }

            if (currentlyAddingDiamondsVisually)
            {
                UpdateDiamonds(specialCurrency, false, false);
                currentlyAddingDiamondsVisually = true;
                StopCoroutine("DiamondsWaitForX");
            }
            StartCoroutine("DiamondsWaitForX", 0.01f);
            currentlyAddingDiamondsVisually = true;

        }
    }

    private IEnumerator DiamondsWaitForX(float delay)
    {
        currentlyAddingDiamondsVisually = true;
        yield return new WaitForSeconds(delay);
        


        int step = 0;

        if (Mathf.Abs(amountLeftToAddDiamonds) > 100000)
        {
            step = 55555;
        }
        else    if (Mathf.Abs(amountLeftToAddDiamonds) > 10000)
        {
            step = 5555;
        }
        else if(Mathf.Abs(amountLeftToAddDiamonds) > 1000)
        {
            step = 555;
        }

        else if( Mathf.Abs(amountLeftToAddDiamonds) > 100)
        {
            step = 55;
        }else
        if (Mathf.Abs(amountLeftToAddDiamonds) >= 10)
        {
            step = 5;
        }

        if (Mathf.Abs(amountLeftToAddDiamonds) < 10)
        {
            step = 1;
        }



        if (addingDiamonds)
        {
            amountLeftToAddDiamonds -= step;
            amountOfDiamondsChanging +=  step;            
        }
        else
        {
            amountLeftToAddDiamonds += step;
            amountOfDiamondsChanging -=  step;           
        }



        // Clears the flag before possibly rescheduling. The scheduled tick sets it again on entry.
        ActivateDiamondsAddItem();
        currentlyAddingDiamondsVisually = false;
        
        if (addingDiamonds)
        {
            if (amountOfDiamondsChanging < specialCurrency)
            {
                UpdateDiamonds(amountOfDiamondsChanging, true, false);
                
                float waitTime = Mathf.Abs(0.5f / amountToAddDiamonds / step);
                StartCoroutine("DiamondsWaitForX", waitTime);
               
            }
            else
            {
                UpdateDiamonds(specialCurrency, true, false);
            }
        }
        else
        {
            if (amountOfDiamondsChanging > specialCurrency)
            {
                UpdateDiamonds(amountOfDiamondsChanging, false, true);
                
                float waitTime = Mathf.Abs(0.5f / amountToAddDiamonds / step);
                StartCoroutine("DiamondsWaitForX", waitTime);
            }
            else
            {
                UpdateDiamonds(specialCurrency, false, true);
            }
        }
    }

    public void ActivateDiamondsAddItem()
    {
        foreach (GameObject addDiamondsItem in addDiamondsItems)
        {
            if (!addDiamondsItem.activeInHierarchy)
            {
                addDiamondsItem.SetActive(true);
                StartCoroutine(DeActivateObjectWithDelay(addDiamondsItem));
                if (addingDiamonds)
                {
                    int animationNumber = Random.Range(1, 5);
                    if (animationNumber == 1)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("EarnItemAnimation1"); 
                    }
                    else if(animationNumber == 2)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("EarnItemAnimation2");
                        
                    }
                    else if(animationNumber == 3)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("EarnItemAnimation3");
                        
                    }
                    else if(animationNumber == 4)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("EarnItemAnimation4");
                        
                    }
                }
                else
                {
                    int animationNumber = Random.Range(1, 4);
                    if (animationNumber == 1)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("LoseItemAnimation1"); 
                    }
                    else if(animationNumber == 2)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("LoseItemAnimation2");
                        
                    }
                    else if(animationNumber == 3)
                    {
                        addDiamondsItem.GetComponent<Animation>().Play("LoseItemAnimation3");
                        
                    }
                }
                break;
            }
        }        
    }



    /// <summary>
    /// Shared by both item pools. It hides the item after 0.5 seconds, which returns it to the free
    /// pool for ActivateMoneyAddItem and ActivateDiamondsAddItem.
    /// </summary>
    IEnumerator DeActivateObjectWithDelay(GameObject g)
    {
        yield return new WaitForSeconds(0.5f);
        g.SetActive(false);
    }
    
//Currency Changes
    public void UpdateMoney(int amount, bool delayed, bool loseAnim)
    {
        // The delayed path defers both the text and the sound through a coroutine. Every delayed
        // update waits the same time, so overlapping updates finish in the order they started.
        if(delayed){
            
            StartCoroutine(MoneyUpdateDelay(amount));
        }
        else
        {
            currencyAmountText.text = amount + "";
            SoundManager.instance.CoinCollectFunction();
            if (loseAnim)
            {
                
            }
        }
    }
 
    /// <summary>
    /// The text changes after 0.3 seconds and the coin sound plays 0.1 seconds after that.
    /// </summary>
    IEnumerator MoneyUpdateDelay(int amount)
    {
        yield return new WaitForSeconds(0.3f);
        currencyAmountText.text = amount + "";
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.CoinCollectFunction();
        
    }

    /// <summary>
    /// The immediate path plays the coin sound. The delayed path, through DiamondsUpdateDelay,
    /// plays the diamond sound.
    /// </summary>
    public void UpdateDiamonds(int amount, bool delayed, bool loseAnim)
    {
        if(delayed){
            
            StartCoroutine(DiamondsUpdateDelay(amount));
        }
        else
        {
            specialCurrencyAmountText.text = amount + "";
            SoundManager.instance.CoinCollectFunction();
            if (loseAnim)
            {
                
            }
        }
       
    }
 
    IEnumerator DiamondsUpdateDelay(int amount)
    {
        yield return new WaitForSeconds(0.3f);
        specialCurrencyAmountText.text = amount + "";
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.DiamondCollectFunction();
    }


    /// <summary>
    /// The stored total is changed and saved before AddMoneyVisually runs, because that method
    /// works out the starting display value by subtracting the amount from the already updated
    /// total.
    /// </summary>
    public void ModifyCurrency(int amount)
    {
        currency += amount;
        PlayerPrefs.SetInt("Currency", currency);        
        
        AddMoneyVisually(amount);
    }

    /// <summary>
    /// Same order as ModifyCurrency: the total is saved under the "SpecialCurrency" key first, then
    /// the diamond counter animates from the old value.
    /// </summary>
    public void ModifySpecialCurrency(int amount)
    {
        specialCurrency += amount;
        PlayerPrefs.SetInt("SpecialCurrency", specialCurrency);
        
        AddDiamondsVisually(amount);
    }
    
    //Chest Amount
    public void ModifyChests(int amount)
    {
        // Saves the new count under "Chests", then triggers the add animation. The number on
        // screen changes 0.3 seconds later.
        chestAmount += amount;
        PlayerPrefs.SetInt("Chests", chestAmount);       
        UpdateChestTexts(true);
    }
    
    
    //Booster Amounts
    public void ModifyBooster(int amount, int booster)
    {
        // Boosters 1, 2 and 3 are saved under "Booster1", "Booster2" and "Booster3". Any other
        // booster number changes nothing, but the labels are still refreshed. Only positive
        // amounts play the add animation and potion sound.
        if (booster == 1)
        {
            booster1amount += amount;
            PlayerPrefs.SetInt("Booster1", booster1amount);
            if (amount > 0)
            { 
                visionBoosterAddAnimator.SetTrigger("Add");
                SoundManager.instance.RandomPotionSound();
            }


        }    
        
        if (booster == 2)
        {
            booster2amount += amount;
            PlayerPrefs.SetInt("Booster2", booster2amount);
            if (amount > 0)
            { 
                shieldBoosterAddAnimator.SetTrigger("Add");
                SoundManager.instance.RandomPotionSound();
            }
        }    
        
        if (booster == 3)
        {
            booster3amount += amount;
            PlayerPrefs.SetInt("Booster3", booster3amount);
            if (amount > 0)
            { 
                wealthBoosterAddAnimator.SetTrigger("Add");
                SoundManager.instance.RandomPotionSound();
            }
        }  
        UpdateBoosters();
    }



    

    public void UpdateCurrency()
    {
        currencyAmountText.text = currency +"";
    }
    
    public void UpdateSpecialCurrency()
    {
        specialCurrencyAmountText.text = specialCurrency +"";
    }

    public void UpdateBoosters()
    {
        // When a booster's unlimited flag is set, its count texts are hidden and its infinity
        // objects are shown. The other branch only rewrites the count text and leaves the active
        // state of the texts and infinity objects as it was.
        if (unlimitedVisionsActivated)
        {
            foreach (Text booster1text in booster1texts)
            {
                booster1text.gameObject.SetActive(false);
            }
            
            foreach (GameObject booster1infinity in booster1infinities)
            {
                booster1infinity.SetActive(true);
            }
        }
        else
        {
            

            foreach (Text booster1text in booster1texts)
            {
                booster1text.text = booster1amount+"";
            }
        }

        

        if (unlimitedShieldsActivated)
        {

            foreach (Text booster2text in booster2texts)
            {
                booster2text.gameObject.SetActive(false);
            }
            
            foreach (GameObject booster2infinity in booster2infinities)
            {
                booster2infinity.SetActive(true);
            }
        }
        else
        {
            foreach (Text booster2text in booster2texts)
            {
                booster2text.text = booster2amount+"";
            }
        }

        
        if (unlimitedWealthsActivated)
        {
            foreach (Text booster3text in booster3texts)
            {
                booster3text.gameObject.SetActive(false);
            }
            
            foreach (GameObject booster3infinity in booster3infinities)
            {
                booster3infinity.SetActive(true);
            }
        }
        else
        {
            foreach (Text booster3text in booster3texts)
            {
                booster3text.text = booster3amount+"";
            }
        }
      
    }

    public void UpdateChestTexts(bool delayed)
    {
        // The delayed path triggers the add animation at once and writes the count 0.3 seconds
        // later.
        if (!delayed)
        {
            chestAmountText.text = chestAmount + "";
        }
        else
        {
            addChestAnimator.SetTrigger("Add");
            StartCoroutine(UpdateChestTextWithDelay());

        }
        
    }

    IEnumerator UpdateChestTextWithDelay()
    {
        yield return new WaitForSeconds(0.3f);
        
            chestAmountText.text = chestAmount + "";  
    }

    public void UpdateHiscore()
    {
        // PlayerPrefs.GetInt returns 0 when the "Hiscore" key has never been set, so a new player
        // sees 0.
        hiscoreAmountText.text = PlayerPrefs.GetInt("Hiscore")+"";
    }
}
