/*
 * Runs the booster buttons, the rewarded-video offers and chest opening, plus some map-list
 * upkeep. OpenChest fills three parallel lists with identifier, amount and extra info for each
 * reward. ShowRewardScreen then shows one holder per queued entry and loads the head of the lists.
 * Each ClaimReward removes that head, applies it, animates one holder, and either loads the next
 * reward or closes the screen. The two ad flows share adCheatPreventerActive, which blocks a
 * second Show until a result callback clears it. Ad payouts grow with the tier Hiscore / 1000.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {

	public static float currentMaxHeat = 3f;
	public static float maxHeatInGame = 5f; 
	public static int bonusLayer = -1;

    /// <summary>
    /// Uses the upgrade-store list while the store screen is active, and the map list otherwise.
    /// The store check runs last, so it wins if both screens are active. Each entry except sibling
    /// 0 has four badges reached by fixed child-index paths, so reordering the entry prefab's
    /// hierarchy breaks these lookups. Each badge is shown or hidden to match its flag.
    /// </summary>
    public void UpdateMapNews() {

		GameObject selectMapListHolder = mapListHolder;

		if (gameOverScreen.activeInHierarchy) {
			selectMapListHolder = mapListHolder;
		}
		if (storeScreen.activeInHierarchy) {
			selectMapListHolder = upgradeMapListHolder;
		}

        foreach (Transform child in selectMapListHolder.transform) {

            if (child.GetSiblingIndex() > 0) {
                if (removeMinesIsNew) { child.GetChild(0).GetChild(5).GetChild(5).GetChild(2).gameObject.SetActive(true); } else { child.GetChild(0).GetChild(5).GetChild(5).GetChild(2).gameObject.SetActive(false); }
                if (speedIsNew) { child.GetChild(0).GetChild(5).GetChild(2).GetChild(6).gameObject.SetActive(true); } else { child.GetChild(0).GetChild(5).GetChild(2).GetChild(6).gameObject.SetActive(false); }
                if (coldUpgradeIsNew) { child.GetChild(0).GetChild(6).GetChild(5).GetChild(2).gameObject.SetActive(true); } else { child.GetChild(0).GetChild(6).GetChild(5).GetChild(2).gameObject.SetActive(false); }
                if (hotUpgradeIsNew) { child.GetChild(0).GetChild(6).GetChild(2).GetChild(2).gameObject.SetActive(true); } else { child.GetChild(0).GetChild(6).GetChild(2).GetChild(2).gameObject.SetActive(false); }
            }
        }

    }

    /// <summary>
    /// Waits 0.33 s before setting the position. Only the main map scroll rect is moved; the store
    /// map is left alone.
    /// </summary>
    IEnumerator ScrollMapAfterDelay(float position) {
        yield return new WaitForSeconds(0.33f);
        mapScrollRect.verticalNormalizedPosition = position;
    }

    /// <summary>
    /// Mirrors scroll positions onto the sliders. UpdateScrollrect below copies the other way. Both
    /// methods always touch the main map and the store map together.
    /// </summary>
    public void UpdateSliders() {
        mapSlider.normalizedValue = mapScrollRect.verticalNormalizedPosition;
        storeMapSlider.normalizedValue = storeMapScrollRect.verticalNormalizedPosition;
    }


    public void UpdateScrollrect() {
        mapScrollRect.verticalNormalizedPosition = mapSlider.normalizedValue;
        storeMapScrollRect.verticalNormalizedPosition = storeMapSlider.normalizedValue;
    }

    /// <summary>
    /// Ignored while the reward screen is open. A vision is used only during a game and only with
    /// stock left or unlimited visions. In every other case the store opens on Tab1.
    /// selectedStoreTab is set before OpenCloseStoreScreen so that the right tab opens.
    /// </summary>
    public void ClickBooster1() {

		if (!rewardScreen.activeInHierarchy) {

			if (booster1amount > 0 || unlimitedVisionsActivated) {
				if (gameOnSecond) {
					UseVision();
				} else {
					selectedStoreTab = "Tab1";
					OpenCloseStoreScreen();
				}
			} else {
				selectedStoreTab = "Tab1";
				OpenCloseStoreScreen();
			}
		}
    }

    /// <summary>
    /// Same pattern as ClickBooster1, for shields and Tab2. Using a shield also records the hint as
    /// seen and hides it.
    /// </summary>
    public void ClickBooster2() {

		if (!rewardScreen.activeInHierarchy) {
			if (booster2amount > 0 || unlimitedShieldsActivated) {
				if (gameOnSecond) {
					PlayerPrefs.SetInt("HasUsedBooster2", 1); // cause start pressing is irrelevant to this hint
					booster2HintHolder.SetActive(false);

					UseShield();
				} else {
					selectedStoreTab = "Tab2";
					OpenCloseStoreScreen();
				}
			} else {
				selectedStoreTab = "Tab2";
				OpenCloseStoreScreen();
			}
		}

    }

    /// <summary>
    /// Same pattern as ClickBooster1, for wealth and Tab3.
    /// </summary>
    public void ClickBooster3() {

		if (!rewardScreen.activeInHierarchy) {
			if(booster3amount > 0 || unlimitedWealthsActivated) {
				if (gameOnSecond) {
					UseWealth();
				} else {
					selectedStoreTab = "Tab3";
					OpenCloseStoreScreen();
				}
			} else {
				selectedStoreTab = "Tab3";
				OpenCloseStoreScreen();
			}
		}
    }

	public void InsertBombHole() {
		bombHole.SetActive(true);

		bombHole.transform.position = hotObjectHolder.transform.position;

	}

    /// <summary>
    /// Integer division gives the tier, so a hiscore of 2500 gives tier 2, showing 60 diamonds and
    /// 3 chests. With no saved Hiscore, GetInt returns 0, which shows 20 and 1. These formulas must
    /// match the ones in the two result handlers.
    /// </summary>
    public void UpdateAdRewardTexts() {

        int hiscoreTier = PlayerPrefs.GetInt("Hiscore") / 1000;

        foreach (Text text in diamondRewardAmountTexts) {
            text.text = 20 * (hiscoreTier + 1) + string.Empty;
        }

        foreach (Text text in chestRewardAmountTexts) {
            text.text = (hiscoreTier + 1) + string.Empty;
        }
	}

    public void ShowRewardedVideoForDiamonds() {

        // The flag is set before Show so that repeated taps cannot queue more ads. Only the result
        // callback clears it.
        if (!adCheatPreventerActive) {

            adCheatPreventerActive = true;

            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResultForDiamonds;

            Advertisement.Show("rewardedVideo", options);

        }
    }

    /// <summary>
    /// The tier is read again when the result arrives, so a hiscore change during the video changes
    /// the payout. The reward is granted only on Finished. The Finished, Skipped and Failed
    /// branches each clear the flag and close the offer.
    /// </summary>
    void HandleShowResultForDiamonds(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");

            int hiscoreTier = PlayerPrefs.GetInt("Hiscore") / 1000;

            ModifySpecialCurrency(20 * (hiscoreTier + 1));

            adCheatPreventerActive = false;
            CloseOfferDiamonds();
        }
        else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            adCheatPreventerActive = false;
            CloseOfferDiamonds();
        }
        else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
            adCheatPreventerActive = false;
            CloseOfferDiamonds();
        }
    }


    /// <summary>
    /// Same guard as the diamond offer, but the callback grants chests.
    /// </summary>
    public void ShowRewardedVideoForChest() {

        if (!adCheatPreventerActive) {

            adCheatPreventerActive = true;


            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResultForChest;

            Advertisement.Show("rewardedVideo", options);

        }
    }


    /// <summary>
    /// Grants hiscoreTier + 1 chests, only on Finished. The Finished, Skipped and Failed branches
    /// each clear the flag and close the offer.
    /// </summary>
    void HandleShowResultForChest(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");

            int hiscoreTier = PlayerPrefs.GetInt("Hiscore") / 1000;

            ModifyChests(hiscoreTier + 1);

            adCheatPreventerActive = false;
            CloseOfferChest();
        }
        else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            adCheatPreventerActive = false;
            CloseOfferChest();
        }
        else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
            adCheatPreventerActive = false;
            CloseOfferChest();
        }
    }

    /// <summary>
    /// Hides the booster holders (State 1), shows the burner panel instead of the steelbar panel,
    /// closes the store and settings screens and restores their buttons, then rebuilds the list.
    /// selectedBurner must be a valid child index of burnerUiHolder.
    /// </summary>
    public void OpenBurnerMasterList() {

        visionBoosterHolderAnimator.SetInteger("State", 1);
        shieldBoosterHolderAnimator.SetInteger("State", 1);
        wealthBoosterHolderAnimator.SetInteger("State", 1);

        UpdateBurnerAndSteelbarScrollRects();
        UpdateButtonAnimators("burner");

        burnerUiMasterHolder.SetActive(true);
        steelbarUiMasterHolder.SetActive(false);

		burnerUiHolder.transform.GetChild(selectedBurner).GetComponent<ListElement>().playAnim = true; // set animation

        storeScreen.SetActive(false);
        storeButtonX.SetActive(false);
        storeButtonCart.SetActive(true);

		settingsScreen.SetActive(false);
		settingsButtonX.SetActive(false);
		settingsButtonCogwheel.SetActive(true);

        UpdateBurnerUserInterfaceList();
    }

    /// <summary>
    /// Mirrors OpenBurnerMasterList for steelbars. It also clears the notification that ClaimReward
    /// raises for steelbar rewards.
    /// </summary>
    public void OpenSteelbarMasterList() {

        visionBoosterHolderAnimator.SetInteger("State", 1);
        shieldBoosterHolderAnimator.SetInteger("State", 1);
        wealthBoosterHolderAnimator.SetInteger("State", 1);

        UpdateBurnerAndSteelbarScrollRects();

		steelbarNotification.SetActive(false);

        UpdateButtonAnimators("steelbar");

        burnerUiMasterHolder.SetActive(false);
        steelbarUiMasterHolder.SetActive(true);

        steelbarUiHolder.transform.GetChild(selectedSteelbar).GetComponent<ListElement>().playAnim = true; // set animation

        storeScreen.SetActive(false);
        storeButtonX.SetActive(false);
        storeButtonCart.SetActive(true);

		settingsScreen.SetActive(false);
		settingsButtonX.SetActive(false);
		settingsButtonCogwheel.SetActive(true);

        UpdateSteelbarUserInterfaceList();
    }


    /// <summary>
    /// The reward lists must already be filled. ShowNextReward reads index 0, so an empty queue
    /// throws.
    /// </summary>
    public void ShowRewardScreen() {

        SoundManager.instance.CurtainFunction();
        rewardScreen.SetActive(true);
        BuildRewardCurtains();
        ShowNextReward();
    }

    /// <summary>
    /// Starts the closing animation. The coroutine deactivates the screen after 0.5 s.
    /// </summary>
    public void CloseRewardScreen() {
        rewardScreenAnimator.SetInteger("State", 1);
        StartCoroutine(CloseRewardScreenOrder());
    }

    IEnumerator CloseRewardScreenOrder() {
        yield return new WaitForSeconds(0.5f);
        rewardScreen.SetActive(false);

        // Booster holders come back (State 0) only when a screen that shows them is open
        // underneath.
        if (storeScreen.activeInHierarchy || gameOverScreen.activeInHierarchy) {
            visionBoosterHolderAnimator.SetInteger("State", 0);
            wealthBoosterHolderAnimator.SetInteger("State", 0);
            shieldBoosterHolderAnimator.SetInteger("State", 0);
        }
    }

    /// <summary>
    /// Copies the head of the queue into the to-be-claimed fields. ClaimReward applies these after
    /// it has removed the entries from the lists.
    /// </summary>
    public void ShowNextReward() {

        rewardIdentifierToBeClaimed = rewardIdentifierList[0];
        rewardAmountToBeClaimed = rewardAmountsList[0];
    }

    public void ClaimReward() {

        SoundManager.instance.CurtainFunction();

        // All three lists are removed together to keep their indices aligned.
        rewardIdentifierList.RemoveAt(0);
        rewardAmountsList.RemoveAt(0);
        rewardExtraInfoList.RemoveAt(0);

        // Steelbar rewards only raise the notification here. The upgrade and boost identifiers
        // drawn by BuildRewardCurtains have no case in ClaimReward. Booster slots map Purples to
        // 1, Blues to 2 and Yellows to 3.
        if (rewardIdentifierToBeClaimed == "Steelbar") {
            steelbarNotification.SetActive(true);
        }
        if (rewardIdentifierToBeClaimed == "Chest") {
            ModifyChests(rewardAmountToBeClaimed);
        }
        if (rewardIdentifierToBeClaimed == "Coins") {
            ModifyCurrency(rewardAmountToBeClaimed);
        }
        if (rewardIdentifierToBeClaimed == "Diamonds") {
            ModifySpecialCurrency(rewardAmountToBeClaimed);
        }
        if (rewardIdentifierToBeClaimed == "Blues") {
            ModifyBooster(rewardAmountToBeClaimed, 2);
        }
        if (rewardIdentifierToBeClaimed == "Purples") {
            ModifyBooster(rewardAmountToBeClaimed, 1);
        }
        if (rewardIdentifierToBeClaimed == "Yellows") {
            ModifyBooster(rewardAmountToBeClaimed, 3);
        }

        // Advances the first active holder still at State 0, in list order, so each claim turns
        // over exactly one holder.
        foreach (GameObject child in rewardHolders) {
            if (child.activeInHierarchy && child.GetComponent<Animator>().GetInteger("State") == 0) {
                child.GetComponent<Animator>().SetInteger("State", 1);
                break;
            }
        }

        if (rewardIdentifierList.Count > 0) {
            ShowNextReward();
            SoundManager.instance.NextRewardFunction();
        } else {
            CloseRewardScreen();
        }
    }

    public void OpenChest() {

        // Chests open only outside a game and not while rewards are showing. With no chests left,
        // the chest offer is shown instead.
        if (!gameOnSecond && !rewardScreen.activeInHierarchy) {
            if (chestAmount > 0) {

                shieldBoosterHolderAnimator.SetInteger("State", 1);
                visionBoosterHolderAnimator.SetInteger("State", 1);
                wealthBoosterHolderAnimator.SetInteger("State", 1);

                foreach (GameObject child in rewardHolders) {
                    child.SetActive(false);
                }

                SoundManager.instance.OpenChestFunction();

                ModifyChests(-1);

                int rewardsDrawn = 0;

                int howManyRewards = 0;
                // Random.Range with ints excludes the maximum, so rolls are 0–100 (101 values).
                // 0–50 gives 3 rewards (51 values), 51–90 gives 4, 91–98 gives 5, and 99–100 gives
                // 6. The last branch always matches.
                int howManyRewardsLotteryNumber = Random.Range(0, 101);

                if (howManyRewardsLotteryNumber <= 50) { howManyRewards = 3; }
                else if (howManyRewardsLotteryNumber <= 90) { howManyRewards = 4; }
                else if (howManyRewardsLotteryNumber <= 98) { howManyRewards = 5; }
                else if (howManyRewardsLotteryNumber <= 100) { howManyRewards = 6; }

                for (int i = 0; i < howManyRewards; i++) {

                    int currentIdentifier = Random.Range(0, 101);
                    // Forcing identifier 0 makes the first reward of every chest Coins.
                    if (rewardsDrawn == 0) { currentIdentifier = 0; }
                    rewardsDrawn++;

                    // Amount tier: 0–50 gives 1, 51–70 gives 2, 71–85 gives 3, 86–95 gives 4, and
                    // 96–100 gives 5.
                    int currentAmount = Random.Range(0, 101);

                    if(currentAmount <= 50) { currentAmount = 1; } 
                    else if (currentAmount <= 70) { currentAmount = 2; }
                    else if (currentAmount <= 85) { currentAmount = 3; }
                    else if (currentAmount <= 95) { currentAmount = 4; }
                    else if (currentAmount <= 100) { currentAmount = 5; }


                    // Coins pay 50 per tier (50–250) and Diamonds 5 per tier. Potions are capped
                    // at 3, so an identifier roll of 85 with an amount roll of 97 yields 3 Blues.
                    // Extra info is -1 for every chest reward.
                    if (currentIdentifier <= 50) {
                        rewardIdentifierList.Add("Coins");
                        rewardAmountsList.Add(50 * currentAmount);
                        rewardExtraInfoList.Add(-1);
                    } else if (currentIdentifier <= 80) {
                        rewardIdentifierList.Add("Diamonds");
                        rewardAmountsList.Add(5 * currentAmount);
                        rewardExtraInfoList.Add(-1);
                    } else if (currentIdentifier <= 90) {
                        if (currentAmount > 3) { currentAmount = 3; }
                        rewardIdentifierList.Add("Blues");
                        rewardAmountsList.Add(currentAmount);
                        rewardExtraInfoList.Add(-1);
                    } else if (currentIdentifier <= 96) {
                        if (currentAmount > 3) { currentAmount = 3; }
                        rewardIdentifierList.Add("Purples");
                        rewardAmountsList.Add(currentAmount);
                        rewardExtraInfoList.Add(-1);
                    } else if (currentIdentifier <= 100) {
                        if (currentAmount > 3) { currentAmount = 3; }
                        rewardIdentifierList.Add("Yellows");
                        rewardAmountsList.Add(currentAmount);
                        rewardExtraInfoList.Add(-1);
                    }
                }

                ShowRewardScreen();
            }
            else {
                OfferChest();
            }
        }
    }

    /// <summary>
    /// Hides every holder, then activates holders whose list index is below the queue length, one
    /// per queued reward. Rewards beyond the number of holders get no holder.
    /// </summary>
    public void BuildRewardCurtains() {

        foreach (GameObject child in rewardHolders) {
            child.SetActive(false);
        }

        foreach (GameObject child in rewardHolders) {
            if (rewardHolders.IndexOf(child) < rewardIdentifierList.Count) {
                child.SetActive(true);

                // Holders are reused, so the label is cleared before an identifier sets it again.
                child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = string.Empty; // unlock-text shenanigans

                int rewardIndex = rewardHolders.IndexOf(child);

                string currentIdentifier = rewardIdentifierList[rewardIndex];
                Text currentAmount = child.transform.GetChild(1).GetChild(3).GetComponent<Text>();
                currentAmount.text = rewardAmountsList[rewardIndex] + string.Empty;
                Image currentImage = child.transform.GetChild(1).GetChild(1).GetComponent<Image>();

                // Reset to white because steelbar rewards tint the image.
                currentImage.color = Color.white;

                // A zero amount hides both the number text and the child at index 2.
                if (rewardAmountsList[rewardIndex] ==0) {
                    currentAmount.text = string.Empty;
                    child.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
                } else {
                    child.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                }


                if (currentIdentifier == "ColdUpgrade") {
                    currentImage.sprite = coldUpgradeSprite;
                    child.transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                    child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = "NEW UPGRADE";
                    
                }
                if (currentIdentifier == "HotUpgrade") {
                    currentImage.sprite = hotUpgradeSprite;
                    child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = "NEW UPGRADE";
                }

                if (currentIdentifier == "SpeedBoost") {
                    currentImage.sprite = speedUpgradeSprite;
                    child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = "NEW BOOST";
                }
                if (currentIdentifier == "SuperSlowBoost") {
                    currentImage.sprite = superSlowUpgradeSprite;
                    child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = "NEW BOOST";
                }
                if (currentIdentifier == "SuperSpeedBoost") {
                    currentImage.sprite = superSpeedUpgradeSprite;
                    child.transform.GetChild(1).GetChild(4).GetComponent<Text>().text = "NEW BOOST";
                }

                if (currentIdentifier == "Steelbar") {

                    // Only steelbar rewards read the extra info, which is used as an index into
                    // steelbarSprites.
                    currentImage.sprite = steelbarSprites[rewardExtraInfoList[rewardIndex]];
                    currentImage.color = ownedSteelbar;
                }
                if (currentIdentifier == "Chest") {
                    currentImage.sprite = chestSprite;

                }
                if (currentIdentifier == "Coins") {
                    currentImage.sprite = rewardScreenCoinSprite;
                }
                if (currentIdentifier == "Diamonds") {
                    currentImage.sprite = diamondFromAdSprite;
                }
                if (currentIdentifier == "Blues") {
                    currentImage.sprite = rewardScreenBluePotionSprite;
                }
                if (currentIdentifier == "Purples") {
                    currentImage.sprite = rewardScreenPurplePotionSprite;
                }
                if (currentIdentifier == "Yellows") {
                    currentImage.sprite = rewardScreenYellowPotionSprite;
                }

                
                FixImageSize(currentImage, 1000, 1000);
            }
        }
    }

}
