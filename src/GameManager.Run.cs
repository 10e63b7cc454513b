/*
 * Drives a run of the game from start to end screen. StartGameWithDelay staggers the start so that
 * trails, collectibles and control come on in order, and hands over to the tutorial when it is not
 * yet completed. The tutorial and hint popups all reuse one tutorial screen and pause play through
 * gamePaused; CloseTutorialTip dismisses them. EndGame turns the depth reached (the negated y of
 * hotObjectHolder) into a stored hiscore and reward entries, and EndGameAfterWait then shows the
 * game over screen. ResetGame returns the scene to the menu state, and SpawnCollectibles places
 * the pooled water pockets under collectiblesHolder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    #region Endscreen Reward

    /// <summary>
    /// Coroutine that starts a run. All trails stay disabled through the first second and are
    /// re-enabled in steps, so they draw nothing until the run is underway. From the call, the
    /// trail colours come back at 1.65s and 1.75s, control is given at 1.9s, and the first tutorial
    /// phase opens at 2.55s.
    /// </summary>
    IEnumerator StartGameWithDelay()
    {
        objectTrailColored.enabled = false;
        objectTrailHot.enabled = false;
        objectTrailBlack.enabled = false;

        // The tutorial guide lines are shown only for a player who has not finished the tutorial.
        if (hasCompletedTutorial == false)
        {
            tutorialLines.SetActive(true);
            tutorialLine1.SetActive(true);
        }

        yield return new WaitForSeconds(1);
        // Run state is set only after the one-second wait, so the run does not count as started
        // during the opening delay.
        startSlowFloat = 0;
        universalSpeed = 6;
        holesInteractedWithThisGame = 0;
        gameOn = true;
        meltingParticles.enableEmission = true;

        // A completed tutorial gets the normal procedural layout; otherwise the fixed tutorial
        // layout from the tutorial position and identifier tables is used.
        if(hasCompletedTutorial == true)
        {
            SpawnCollectibles(true);
        } else
        {
            SpawnTutorialCollectibles();
        }
        // Depth is stored as the negated y, so a hiscore of 350 puts the record line at y = -350.
        // A hiscore of 0 or 1 draws no line.
        if (PlayerPrefs.HasKey("Hiscore") && PlayerPrefs.GetInt("Hiscore") > 1)
        {
            recordLine.SetActive(true);
            recordLine.transform.position = new Vector2(0, -PlayerPrefs.GetInt("Hiscore"));
        }
        UpdateTemperatureFlames();
        yield return new WaitForSeconds(0.65f);
        objectTrailColored.enabled = true;
        yield return new WaitForSeconds(0.1f);
        objectTrailBlack.enabled = true;
        objectTrailHot.enabled = true;
        yield return new WaitForSeconds(0.15f);
        // Input is enabled last, after every trail is back on.
        ableToControl = true;
        if (hasCompletedTutorial == false)
        {
            yield return new WaitForSeconds(0.65f);
            StartTutorial();
        }
    }

    /// <summary>
    /// Opens the first tutorial phase. This works only while tutorialPhaseInteger is still 0 when
    /// it is called.
    /// </summary>
    public void StartTutorial()
    {
        NextTutorialPhase();
    }

    /// <summary>
    /// Advances the tutorial by one phase on each call and shows the matching tip on the shared
    /// tutorial screen. Phases 1 to 4 each show one illustration and pause the game. Phase 5 shows
    /// the completion tip with a MENU button, and CloseTutorialTip acts on it by finishing the
    /// tutorial. Values above 5 match no branch, so further calls change only the counter.
    /// </summary>
    public void NextTutorialPhase()
    {
        tutorialPhaseInteger = tutorialPhaseInteger + 1;
        // Every branch sets every illustration object, turning on only its own, so nothing from an
        // earlier tip stays visible.
        if (tutorialPhaseInteger == 1)
        {
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "PRESS THE SCREEN TO MOVE";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(true);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
        if(tutorialPhaseInteger == 2)
        {
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "COLLECT HOT WATER TO KEEP YOUR STEELBAR GOING!";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(true);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
        if (tutorialPhaseInteger == 3)
        {
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "COLD WATER COOLS YOUR STEELBAR! AVOID THEM!";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(true);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
        if (tutorialPhaseInteger == 4)
        {
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "WATCH OUT FOR THE MINES!";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(true);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
        if (tutorialPhaseInteger == 5)
        {
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "TUTORIAL COMPLETED!";
            tutorialScreenButtonText.text = "MENU";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(true);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses the tutorial screen with only the burner illustration active.
    /// CloseDeathReasonScreenOrder calls it once, after the first death explanation is closed.
    /// </summary>
    public void LifeGuide()
    {
        Debug.Log("??");
        SoundManager.instance.CurtainFunction();
        gamePaused = true;
        tutorialScreen.SetActive(true);
        tutorialScreenText.text = "GET MORE LIVES BY UPGRADING YOUR BURNER";
        tutorialScreenButtonText.text = "GOT IT";
        tutorialScreenMovementObject.SetActive(false);
        tutorialScreenHotObject.SetActive(false);
        tutorialScreenColdObject.SetActive(false);
        tutorialScreenMineObject.SetActive(false);
        tutorialScreenMissedHotObject.SetActive(false);
        tutorialScreenHitColdObject.SetActive(false);
        tutorialScreenHitMineObject.SetActive(false);
        tutorialScreenTutorialCompletedObject.SetActive(false);
        tutorialScreenCoinObject.SetActive(false);
        tutorialScreenBurnerObject.SetActive(true);
    }

    /// <summary>
    /// Hint shown at most once, guarded by shownTutorialMissedHot. Later calls do nothing while the
    /// flag stays set.
    /// </summary>
    public void TutorialMissedHot()
    {
        if(shownTutorialMissedHot == false)
        {
            shownTutorialMissedHot = true;
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "TRY NOT TO MISS THE HOT WATER POCKETS";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(true);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }      
    }

    /// <summary>
    /// Same once-only pattern as TutorialMissedHot, guarded by shownTutorialHitCold.
    /// </summary>
    public void TutorialHitCold()
    {
        if(shownTutorialHitCold == false)
        {
            shownTutorialHitCold = true;
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "TRY NOT TO HIT THE COLD WATER POCKETS";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(true);
            tutorialScreenHitMineObject.SetActive(false);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same once-only pattern, guarded by shownTutorialHitMine.
    /// </summary>
    public void TutorialHitMine()
    {
        if(shownTutorialHitMine == false)
        {
            shownTutorialHitMine = true;
            SoundManager.instance.CurtainFunction();
            gamePaused = true;
            tutorialScreen.SetActive(true);
            tutorialScreenText.text = "TRY NOT TO HIT THE MINES";
            tutorialScreenButtonText.text = "GOT IT";
            tutorialScreenMovementObject.SetActive(false);
            tutorialScreenHotObject.SetActive(false);
            tutorialScreenColdObject.SetActive(false);
            tutorialScreenMineObject.SetActive(false);
            tutorialScreenMissedHotObject.SetActive(false);
            tutorialScreenHitColdObject.SetActive(false);
            tutorialScreenHitMineObject.SetActive(true);
            tutorialScreenTutorialCompletedObject.SetActive(false);
            tutorialScreenCoinObject.SetActive(false);
            tutorialScreenBurnerObject.SetActive(false);
        }
    }

    /// <summary>
    /// Dismisses whatever the tutorial screen is showing. The curtain animation plays first, and
    /// the screen object is hidden 0.5s later by CloseTutorialTipOrder. The tutorial branch then
    /// acts on the phase that was just shown.
    /// </summary>
    public void CloseTutorialTip()
    {
        SoundManager.instance.CurtainFunction();
        tutorialCurtainAnimator.SetInteger("State", 1);
        StartCoroutine(CloseTutorialTipOrder());
        // Play is unpaused here only while the tutorial is unfinished. Tips opened after
        // completion, such as LifeGuide, leave gamePaused as it is.
        if(hasCompletedTutorial == false)
        {
            pauseSmoothener = 0;
            gamePaused = false;
            // Phase 1 is the movement tip, so its arrows stay on screen until the phase 2 tip is
            // closed.
            if(tutorialPhaseInteger == 1)
            {
                tutorialMoveTipArrows.SetActive(true);
            }
            if (tutorialPhaseInteger == 2)
            {
                tutorialMoveTipArrows.SetActive(false);
            }
            // Closing the completion tip finishes the tutorial. It saves TutorialCompleted = 1 so
            // later sessions skip the tutorial, stops the run without going through EndGame, so no
            // hiscore or rewards are recorded, and returns to the menu through ResetGame.
            if (tutorialPhaseInteger == 5)
            {
                hasCompletedTutorial = true;
                PlayerPrefs.SetInt("TutorialCompleted", 1);
                gameOn = false;
                gameOnSecond = false;
                freeFall = false;
                ResetGame();
                hiscoreAmountText.text = "0";
                SoundManager.instance.NewHiscore();
            }
        }
    }

    /// <summary>
    /// Hides the screen only after the 0.5s curtain animation has had time to cover it.
    /// </summary>
    IEnumerator CloseTutorialTipOrder()
    {
        yield return new WaitForSeconds(0.5f);
        tutorialScreen.SetActive(false);
    }

    /// <summary>
    /// Spends one shield charge unless unlimited shields are active. It raises heatFloat and
    /// currentMaxHeat by one each, so the heat ceiling grows by the same step.
    /// </summary>
    public void UseShield()
    {
        SoundManager.instance.RandomPotionSound();
        if (unlimitedShieldsActivated == false)
        {
            // ModifyBooster's second argument picks the booster: 2 for the shield, 1 for vision
            // and 3 for wealth in the three Use methods.
            ModifyBooster(-1, 2);
        }
        heatFloat = heatFloat + 1;
        currentMaxHeat = currentMaxHeat + 1;
        UpdateTemperatureFlames();
        shieldBoosterHolderAnimator.SetInteger("State", 0);
    }
    /// <summary>
    /// Spends one vision charge unless unlimited visions are active, sets booster1activated and
    /// switches the camera vision animator on. ResetGame later sets that animator back to state 0.
    /// </summary>
    public void UseVision()
    {
        SoundManager.instance.RandomPotionSound();
        if (unlimitedVisionsActivated == false)
        {
            ModifyBooster(-1, 1);
        }
        booster1activated = true;
        cameraVisionBoosterAnimator.SetInteger("State", 1);
        visionBoosterHolderAnimator.SetInteger("State", 0);
    }
    /// <summary>
    /// Spends one wealth charge unless unlimited wealth is active, sets booster3activated and shows
    /// the star on the steel bar. ResetGame clears both.
    /// </summary>
    public void UseWealth()
    {
        SoundManager.instance.RandomPotionSound();
        if (unlimitedWealthsActivated == false)
        {
            ModifyBooster(-1, 3);
        }
        booster3activated = true;
        steelBarStar.SetActive(true);
        wealthBoosterHolderAnimator.SetInteger("State", 0);
    }

    /// <summary>
    /// Ends a run and records its result. Rewards are worked out only when a stored hiscore exists
    /// and this run beats it. The very first run only stores its score and plays the hiscore sound.
    /// The depth is cast to int, which truncates toward zero: y = -1234.7 gives 1234.
    /// </summary>
    public void EndGame()
    {
        gameOn = false;
        freeFall = false;
        if (PlayerPrefs.HasKey("Hiscore"))
        {
            // Runs that only tie the stored hiscore take no branch, so they give no rewards and no
            // hiscore sound.
            if ((int)-hotObjectHolder.transform.position.y > PlayerPrefs.GetInt("Hiscore"))
            {
                // Calculate and show rewards
                int oldScore = PlayerPrefs.GetInt("Hiscore");
                int newScore = (int)-hotObjectHolder.transform.position.y;
                #region Burning Chests

                // Adds one chest for each 500-depth mark crossed in this run, from 0 to 9500.
                // Going from 480 to 1020 crosses 500 and 1000, so it adds two chests. A single run
                // can add several entries.
                for (int i = 0; i < 20; i++)
                {
                    if (oldScore < i * 500 && newScore >= i * 500)
                    {
                        // The three reward lists are filled in parallel, one entry each per
                        // reward, so their indices must stay aligned.
                        rewardIdentifierList.Add("Chest");
                        rewardAmountsList.Add(1);
                        rewardExtraInfoList.Add(-1);
                    }
                }

                #endregion
                #region Steelbars

                // Adds a steelbar reward for each requirement crossed. The extra info is the index
                // of that requirement, taken by value, so a value listed twice would report its
                // first index.
                foreach(int i in steelbarRequirements)
                {
                    if(oldScore < i && newScore >= i)
                    {
                        rewardIdentifierList.Add("Steelbar");
                        rewardAmountsList.Add(0);
                        rewardExtraInfoList.Add(steelbarRequirements.IndexOf(i));
                    }
                }

                #endregion
                #region Upgrades

                // Each upgrade is awarded once, when its threshold is crossed, and its "new" flag
                // is set so the upgrade can be shown as new elsewhere.
                if (oldScore < requirementToColdUpgrade && newScore >= requirementToColdUpgrade)
                {
                    rewardIdentifierList.Add("ColdUpgrade");
                    rewardAmountsList.Add(0);
                    rewardExtraInfoList.Add(-1);
                    coldUpgradeIsNew = true;
                }
                if (oldScore < requirementToHotUpgrade && newScore >= requirementToHotUpgrade)
                {
                    rewardIdentifierList.Add("HotUpgrade");
                    rewardAmountsList.Add(0);
                    rewardExtraInfoList.Add(-1);
                    hotUpgradeIsNew = true;
                }
                if (oldScore < requirementToUpgradeToSpeed && newScore >= requirementToUpgradeToSpeed)
                {
                    rewardIdentifierList.Add("SpeedBoost");
                    rewardAmountsList.Add(0);
                    rewardExtraInfoList.Add(-1);
                    speedIsNew = true;
                }
                if (oldScore < requirementToUpgradeToSuperSlow && newScore >= requirementToUpgradeToSuperSlow)
                {
                    rewardIdentifierList.Add("SuperSlowBoost");
                    rewardAmountsList.Add(0);
                    rewardExtraInfoList.Add(-1);
                    speedIsNew = true;
                }
                if (oldScore < requirementToUpgradeToSuperSpeed && newScore >= requirementToUpgradeToSuperSpeed)
                {
                    rewardIdentifierList.Add("SuperSpeedBoost");
                    rewardAmountsList.Add(0);
                    rewardExtraInfoList.Add(-1);
                    speedIsNew = true;
                }

                #endregion
                // The hiscore is overwritten only after all thresholds are compared against the
                // old value.
                PlayerPrefs.SetInt("Hiscore", (int)-hotObjectHolder.transform.position.y);
                UpdateAdRewardTexts();
                StartCoroutine(NewHiscoreSound());
            }
        }
        else
        {
            PlayerPrefs.SetInt("Hiscore", (int)-hotObjectHolder.transform.position.y);
            StartCoroutine(NewHiscoreSound());
        }
        // Runs on every ending, whether or not a hiscore was set.
        SaveSteelbars();
        lastScore = (int)-hotObjectHolder.transform.position.y;
        UpdateMap(true, false);
        DetermineEndscreenMonetiseAd();
        StartCoroutine(EndGameAfterWait());
    }

    /// <summary>
    /// Delays the hiscore sound by 1.25s.
    /// </summary>
    IEnumerator NewHiscoreSound()
    {
        yield return new WaitForSeconds(1.25f);
        SoundManager.instance.NewHiscore();
    }

    /// <summary>
    /// Shows the end screen 0.25s after EndGame. The reward screen opens only if any reward entry
    /// is waiting. Each death reason is explained only the first time it happens, kept across
    /// sessions by a PlayerPrefs flag. A missing key reads as 0, so the check fails only once the
    /// flag has been set.
    /// </summary>
    IEnumerator EndGameAfterWait()
    {
        yield return new WaitForSeconds(0.25f);
        gameOnSecond = false;
        gameOverScreen.SetActive(true);
        UpdateMapNews();
        // The text reads the stored hiscore, which EndGame has already updated, so a new record
        // shows here right away.
        hiscoreAmountText.text = PlayerPrefs.GetInt("Hiscore")+"";
        hiscoreCrownImage.sprite = hiscoreCrown;
        chestHolderAnimator.SetInteger("State", 1);

        if(rewardIdentifierList.Count > 0)
        {
            ShowRewardScreen();
        }

        if(currentDeathReason == "Hot")
        {
            if(PlayerPrefs.GetInt("DeathReasonHot") != 1)
            {
                SoundManager.instance.CurtainFunction();
                PlayerPrefs.SetInt("DeathReasonHot", 1);
                deathReasonScreen.SetActive(true);
                deathReasonText.text = "YOU MISSED A HOT WATER POCKET!";
                deathReasonImage.sprite = deathReasonHot;
            }
        }

        if (currentDeathReason == "Cold")
        {
            if (PlayerPrefs.GetInt("DeathReasonCold") != 1)
            {
                SoundManager.instance.CurtainFunction();
                PlayerPrefs.SetInt("DeathReasonCold", 1);
                deathReasonScreen.SetActive(true);
                deathReasonText.text = "YOU HIT A COLD WATER POCKET!";
                deathReasonImage.sprite = deathReasonCold;
            }
        }

        if (currentDeathReason == "Mine")
        {
            if (PlayerPrefs.GetInt("DeathReasonMine") != 1)
            {
                SoundManager.instance.CurtainFunction();
                PlayerPrefs.SetInt("DeathReasonMine", 1);
                deathReasonScreen.SetActive(true);
                deathReasonText.text = "YOU HIT A MINE!";
                deathReasonImage.sprite = deathReasonMine;
            }
        }
    }

    /// <summary>
    /// Picks one offer for the game over screen from a roll of 0 to 5, since Random.Range with ints
    /// excludes the maximum. A roll of 0 to 3 aims at a purchase, and if that purchase is already
    /// owned it moves on to the next value. For example, a roll of 1 with unlimited shields owned
    /// moves to 2. Rolls that pass every owned purchase end at the diamond offer, so some offer is
    /// always selected.
    /// </summary>
    public void DetermineEndscreenMonetiseAd()
    {
        gameOverMonetiseSelectedAdIdentifier = "Empty"; // Empty, DoubleCoins, UnlimitedRed, UnlimitedPurple, UnlimitedYellow, Diamond, Chest
        int randomInteger = Random.Range(0, 6);
        gameOverMonetiseIapAd.SetActive(false);
        gameOverMonetiseChestAd.SetActive(false);
        gameOverMonetiseDiamondAd.SetActive(false);

        if(randomInteger == 0)
        {
            if (PlayerPrefs.GetInt("hasPurchasedDoubleCoins") != 1)
            {
                gameOverMonetiseIapAd.SetActive(true);
                gameOverMonetiseIapAdImage.sprite = doubleCoinsSprite;
                gameOverMonetiseIapAdText.text = "DOUBLE COINS";
                FixImageSize(gameOverMonetiseIapAdImage, 1000, 1000);

                gameOverMonetiseSelectedAdIdentifier = "DoubleCoins";
            } else { randomInteger = 1;  }
        }
        if (randomInteger == 1)
        {
            if (PlayerPrefs.GetInt("hasPurchasedUnlimitedShields") != 1)
            {
                gameOverMonetiseIapAd.SetActive(true);
                gameOverMonetiseIapAdImage.sprite = unlimitedShieldsSprite;
                gameOverMonetiseIapAdText.text = "UNLIMITED RED POTIONS";
                FixImageSize(gameOverMonetiseIapAdImage, 1000, 1000);

                gameOverMonetiseSelectedAdIdentifier = "UnlimitedRed";
            }
            else { randomInteger = 2; }
        }
        if (randomInteger == 2)
        {
            if (PlayerPrefs.GetInt("hasPurchasedUnlimitedVisions") != 1)
            {
                gameOverMonetiseIapAd.SetActive(true);
                gameOverMonetiseIapAdImage.sprite = unlimitedVisionsSprite;
                gameOverMonetiseIapAdText.text = "UNLIMITED PURPLE POTIONS";
                FixImageSize(gameOverMonetiseIapAdImage, 1000, 1000);

                gameOverMonetiseSelectedAdIdentifier = "UnlimitedPurple";
            }
            else { randomInteger = 3; }
        }
        if (randomInteger == 3)
        {
            if (PlayerPrefs.GetInt("hasPurchasedUnlimitedWealth") != 1)
            {
                gameOverMonetiseIapAd.SetActive(true);
                gameOverMonetiseIapAdImage.sprite = unlimitedWealthSprite;
                gameOverMonetiseIapAdText.text = "UNLIMITED YELLOW POTIONS";
                FixImageSize(gameOverMonetiseIapAdImage, 1000, 1000);

                gameOverMonetiseSelectedAdIdentifier = "UnlimitedYellow";
            }
            else { randomInteger = 4; }
        }

        if (randomInteger == 4)
        {
            gameOverMonetiseDiamondAd.SetActive(true);

            // Determine how many diamonds the player is gonna get
            gameOverMonetiseSelectedAdIdentifier = "Diamond";
            // Reward amounts scale with thousands of hiscore. A hiscore of 2500 gives tier 2,
            // which offers +60 diamonds or +3 chests.
            int hiscoreTier = PlayerPrefs.GetInt("Hiscore") / 1000;
            gameOverMonetiseDiamondAmountText.text = "+" + (20 * (hiscoreTier + 1)).ToString();
        }

        if (randomInteger == 5)
        {
            gameOverMonetiseChestAd.SetActive(true);
            gameOverMonetiseIapAdText.text = "+";

            gameOverMonetiseSelectedAdIdentifier = "Chest";

            int hiscoreTier = PlayerPrefs.GetInt("Hiscore") / 1000;
            gameOverMonetiseChestAmounText.text = "+" + (hiscoreTier + 1).ToString();
        }
    }

    /// <summary>
    /// Turns the offer picked by DetermineEndscreenMonetiseAd into its action. Each identifier maps
    /// to its purchase key, so UnlimitedPurple opens "VisionIap". The identifier "Empty" matches no
    /// branch and does nothing.
    /// </summary>
    public void ClickGameOverMonetiseAd()
    {
        if (gameOverMonetiseSelectedAdIdentifier == "DoubleCoins")
        {
            OpenPurchaseScreen("DoubleCoins", 0);
        }
        if (gameOverMonetiseSelectedAdIdentifier == "UnlimitedPurple")
        {
            OpenPurchaseScreen("VisionIap", 0);
        }
        if (gameOverMonetiseSelectedAdIdentifier == "UnlimitedRed")
        {
            OpenPurchaseScreen("ShieldIap", 0);
        }
        if (gameOverMonetiseSelectedAdIdentifier == "UnlimitedYellow")
        {
            OpenPurchaseScreen("WealthIap", 0);
        }
        if (gameOverMonetiseSelectedAdIdentifier == "Diamond")
        {
            OfferDiamonds();
        }
        if (gameOverMonetiseSelectedAdIdentifier == "Chest")
        {
            OfferChest();
        }
    }

    /// <summary>
    /// Plays the curtain, then hides the death explanation 0.5s later.
    /// </summary>
    public void CloseDeathReasonScreen()
    {
        SoundManager.instance.CurtainFunction();
        deathReasonCurtainAnimator.SetInteger("State", 1);
        StartCoroutine(CloseDeathReasonScreenOrder());
    }

    IEnumerator CloseDeathReasonScreenOrder()
    {
        yield return new WaitForSeconds(0.5f);
        deathReasonScreen.SetActive(false);
        // The burner life guide is shown once ever, after the first death explanation has been
        // closed, and the PlayerPrefs key is written before showing it.
        if(PlayerPrefs.HasKey("LifeGuideShown") == false)
        {
            PlayerPrefs.SetInt("LifeGuideShown", 1);
            LifeGuide();
        }
    }

    #endregion

    /// <summary>
    /// Returns the scene to the menu state before a new run. Trail time is set to 0 and the trails
    /// are cleared so the jump back to the origin draws no streak. All collectibles are
    /// deactivated, so the next SpawnCollectibles(true) places every child again.
    /// </summary>
    public void ResetGame()
    {
        tutorialLines.SetActive(false);
        objectTrailColored.time = 0;
        objectTrailBlack.time = 0;
        objectTrailColored.enabled = false;
        objectTrailHot.enabled = false;
        objectTrailBlack.enabled = false;
        steelBarStar.SetActive(false);
        booster3activated = false;

        foreach(GameObject i in temperatureFlames)
        {
            // Both the temperature flames and the bomb shields are reset through their
            // FlameBombElement component, so each of those objects must carry one.
            i.GetComponent<FlameBombElement>().Reset();
        }
        foreach (GameObject i in bombShields)
        {
            i.GetComponent<FlameBombElement>().Reset();
        }

        foreach (Transform g in collectiblesHolder.transform)
        {
            g.gameObject.SetActive(false);            
        }

        cameraVisionBoosterAnimator.SetInteger("State", 0);
        visualHeatFloat = 0;
        // With visualHeatFloat at 0 the bar colour is 105/255 on each channel, a neutral grey, and
        // the melting particles stop. At full heat the same formula gives R = 255/255 and G = B =
        // 85/255.
        steelBarR = (105 +(150 * (visualHeatFloat / maxHeatInGame))) / 255;
        steelBarG = (105 + (-20 * (visualHeatFloat / maxHeatInGame))) / 255;
        steelBarB = (105 + (-20 * (visualHeatFloat / maxHeatInGame))) / 255;
        hotObjectSprite.color = new Color(steelBarR, steelBarG, steelBarB, 1);
        meltingParticles.emissionRate = 15 * (visualHeatFloat / maxHeatInGame);

        SpawnBackgrounds(true);
        // Moving the holder to the origin makes the depth, and so the score, read 0 again.
        hotObjectHolder.transform.position = new Vector2(0,0);
        menuScreen.SetActive(true);
        gameOverScreen.SetActive(false);
        bombHole.SetActive(false);
        thermoMeterHolder.SetActive(false);
        objectTrailHot.Clear();
        objectTrailBlack.Clear();
        objectTrailColored.Clear();
        // Uses selectedBurner and selectedSteelbar as child indices, so both must be within their
        // list's child count.
        burnerUiHolder.transform.GetChild(selectedBurner).GetComponent<ListElement>().playAnim = true;
        steelbarUiHolder.transform.GetChild(selectedSteelbar).GetComponent<ListElement>().playAnim = true;
        // The steelbar list is rebuilt only when its panel is currently active.
        if (steelbarUiHolder.activeSelf == true)
        {
            UpdateSteelbarUserInterfaceList();
        }

        UpdateBurnerAndSteelbarScrollRects();
        UpdateBurner();
        visionBoosterHolderAnimator.SetInteger("State", 1);
        wealthBoosterHolderAnimator.SetInteger("State", 1);
        shieldBoosterHolderAnimator.SetInteger("State", 1);
    }

    /// <summary>
    /// Places water pockets below the bar. With start set, it activates and positions every
    /// inactive child of collectiblesHolder, going down from y = -5, or from -25 when the tutorial
    /// is unfinished. Otherwise it recycles the top child to the bottom of the column. A pocket
    /// that lands within 5 units of the next multiple of 100 is snapped onto it and marks a layer:
    /// y = -97 becomes -100, the hole receives 100, the next mark becomes 200, and the following
    /// hole is flagged as the first of the next layer.
    /// </summary>
    public void SpawnCollectibles(bool start)
    {
        if (start)
        {
            bool movedInThePast = false;
            hundreds = 100;
            if (hasCompletedTutorial == true)
            {
                collectibleYposition = -5;
            } else
            {
                collectibleYposition = -25;
            }
            firstHoleOfTheLayer = true;
            nextHoleIsFirstOfTheLayer = false;
            foreach (Transform child in collectiblesHolder.transform)
            {
                if (!child.gameObject.activeInHierarchy)
                {

                    child.gameObject.SetActive(true);
                    // Once the child at sibling index 0 has been placed, every later gap is
                    // exactly 5. Children placed before it get a random gap of 3 to 5.
                    if (child.GetSiblingIndex() == 0)
                    {
                        movedInThePast = true;
                    }
                    if (movedInThePast == true)
                    {
                        collectibleYposition = collectibleYposition - 5;
                    }
                    else
                    {
                        collectibleYposition = collectibleYposition - Random.Range(3.0f, 5f);
                    }
                    int collectiblehundreds = 0;
                    if (nextHoleIsFirstOfTheLayer)
                    {
                        nextHoleIsFirstOfTheLayer = false;
                        firstHoleOfTheLayer = true;
                    }
                    // The snap window is 10 units wide, so a gap of at most 5 can never step over
                    // a hundred mark.
                    if (collectibleYposition <= -(hundreds - 5) && collectibleYposition >= -(hundreds + 5))
                    {
                        collectibleYposition = -hundreds;
                        collectiblehundreds = hundreds;
                        hundreds = hundreds + 100;
                        nextHoleIsFirstOfTheLayer = true;
                    }
                    child.position = new Vector2(Random.Range(-2.5f, 2.5f), collectibleYposition);
                    child.GetComponent<HoleScript>().ResetHole(collectiblehundreds, firstHoleOfTheLayer, "Empty");
                    // Only the hole taking over a layer keeps the first-of-layer flag. The initial
                    // true value marks the very first hole.
                    firstHoleOfTheLayer = false;
                }
            }
        }
        else
        {
            // The children act as a queue ordered by depth: the first sibling, the one nearest the
            // top, is moved to the end and placed below the deepest pocket.
            Transform child = collectiblesHolder.transform.GetChild(0);
            child.SetAsLastSibling();
            child.gameObject.SetActive(true);
            float minGap = 3f;
            float maxGap = 5f;
            // Gaps widen with currentLayer. At layer 10 the gap is drawn from 3.1 to 5.2.
            minGap = minGap + (0.01f * currentLayer);
            maxGap = maxGap + (0.02f * currentLayer);
            collectibleYposition = collectibleYposition - Random.Range(minGap, maxGap);
            int collectiblehundreds = 0;
            if (nextHoleIsFirstOfTheLayer)
            {
                nextHoleIsFirstOfTheLayer = false;
                firstHoleOfTheLayer = true;
            }
            if (collectibleYposition <= -(hundreds - 5) && collectibleYposition >= -(hundreds + 5))
            {
                collectibleYposition = -hundreds;
                collectiblehundreds = hundreds;
                hundreds = hundreds + 100;
                nextHoleIsFirstOfTheLayer = true;
            }
            child.position = new Vector2(Random.Range(-2.5f, 2.5f), collectibleYposition);
            child.GetComponent<HoleScript>().ResetHole(collectiblehundreds, firstHoleOfTheLayer, "Empty");
            firstHoleOfTheLayer = false;
        }        
    }

    /// <summary>
    /// Places every child at a fixed tutorial position with a fixed identifier, both looked up by
    /// sibling index. The position and identifier tables must therefore have at least as many
    /// entries as collectiblesHolder has children. firstHoleOfTheLayer is passed through unchanged.
    /// </summary>
    public void SpawnTutorialCollectibles()
    {
        foreach (Transform child in collectiblesHolder.transform)
        {
            int childSiblingIndex = child.GetSiblingIndex();
            child.position = tutorialWaterPocketPositions[childSiblingIndex];
            child.gameObject.SetActive(true);
            child.GetComponent<HoleScript>().ResetHole(0, firstHoleOfTheLayer, tutorialWaterPocketIdentifiers[childSiblingIndex]);
        }
    }
}
