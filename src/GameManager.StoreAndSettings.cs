/*
 * Runs the store, settings and offer panels of the game manager and settles in-game purchases.
 * Click handlers turn a button press into a type string and a number for OpenPurchaseScreen.
 * ConfirmPurchase later reads itemSelectedForPurchase and itemSelectedForPurchaseNum, charges
 * coins (currency) or diamonds (specialCurrency), and records the result in save strings or
 * boosters before refreshing the map, burner or booster UI. When diamonds run short it opens the
 * diamond offer, whose curtain closes through a half-second coroutine before the screen is hidden.
 * The settings and store panels each keep their selected tab in a string field, and their
 * Update*Tabs methods redraw all five tab buttons and contents from it; opening either panel
 * closes the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public partial class GameManager : MonoBehaviour
{

	/// <summary>
	/// Settles the purchase chosen on the purchase screen. itemSelectedForPurchase is compared with
	/// the same type strings the click handlers below pass to OpenPurchaseScreen, and
	/// itemSelectedForPurchaseNum is used as a slot index, burner number or booster pack number.
	/// Every successful branch pays first, records the result, then closes the purchase screen and
	/// plays the purchase sound.
	/// </summary>
	public void ConfirmPurchase()
	{

		// Each item type is checked by its own independent if, not an else-if chain. Only one can
		// match, because itemSelectedForPurchase holds a single value. A failed coin check just
		// does nothing, while the diamond-priced items fall through to the diamond offer.
		if (itemSelectedForPurchase == "RemoveMines")
		{
			// The price is 10 coins per slot index, so slot 3 costs 30. The same product is used
			// for the check and the charge, so the two stay in step.
			if (currency >= itemSelectedForPurchaseNum * 10)
			{
				ModifyCurrency(-itemSelectedForPurchaseNum * 10);

				// The save string is written before UpdateMap and UpdateGroundFlag run, so both
				// refresh after the slot is recorded.
				WriteSaveString(false, "b", itemSelectedForPurchaseNum, "mapUpgradesMines");

				UpdateMap(false, true);
				UpdateGroundFlag();
				ClosePurchaseScreen();
				SoundManager.instance.PurchaseSound();
			}
			else { }
		}


		if (itemSelectedForPurchase == "SpeedUpgrade")
		{
			// The diamond cost equals the slot index, so slot 4 costs 4 diamonds.
			if (specialCurrency >= itemSelectedForPurchaseNum)
			{
				// Charged through ModifySpecialCurrency rather than ModifyCurrency. The save write
				// passes "c" where the other map upgrades pass "b".
				ModifySpecialCurrency(-itemSelectedForPurchaseNum);

				WriteSaveString(false, "c", itemSelectedForPurchaseNum, "mapUpgradesSpeed");

				UpdateMap(false, true);
				UpdateGroundFlag();
				ClosePurchaseScreen();
				SoundManager.instance.PurchaseSound();
			}
			else
			{
				// ClosePurchaseScreen is not called here, so the purchase screen is left as it was
				// while the diamond offer opens.
				OfferDiamonds();
			}
		}

		if (itemSelectedForPurchase == "ColdUpgrade")
		{
			// Cold costs 50 coins per slot index, so slot 4 costs 200. A shortfall leaves
			// everything unchanged, and no offer is shown.
			if (currency >= itemSelectedForPurchaseNum * 50)
			{
				ModifyCurrency(-itemSelectedForPurchaseNum * 50);

				WriteSaveString(false, "b", itemSelectedForPurchaseNum, "mapUpgradesCold");

				UpdateMap(false,true);
				UpdateGroundFlag();
				ClosePurchaseScreen();
				SoundManager.instance.PurchaseSound();
			}
			else { }
		}

		if (itemSelectedForPurchase == "HotUpgrade")
		{
			// Hot costs 2 diamonds per slot index, so slot 5 costs 10.
			if (specialCurrency >= itemSelectedForPurchaseNum * 2)
			{
				ModifySpecialCurrency(-itemSelectedForPurchaseNum * 2);

				WriteSaveString(false, "b", itemSelectedForPurchaseNum, "mapUpgradesHot");

				UpdateMap(false, true);
				UpdateGroundFlag();
				ClosePurchaseScreen();
				SoundManager.instance.PurchaseSound();
			}
			else
			{
				OfferDiamonds();
			}
		}


		// && reads the price only once the type is "Burner"; burnerPricesList must then have an
		// entry for every burner number.
		if ((itemSelectedForPurchase == "Burner") && (currency >= burnerPricesList[itemSelectedForPurchaseNum]))
		{
			// Deducts the listed price for that burner, then writes to burnerOwnage. The burner
			// list UI is rebuilt before the purchase screen closes, and UpdateBurner runs after
			// that.
			ModifyCurrency(-burnerPricesList[itemSelectedForPurchaseNum]);
			WriteSaveString(false, "b", itemSelectedForPurchaseNum, "burnerOwnage");
			UpdateBurnerUserInterfaceList();
			ClosePurchaseScreen();
			UpdateBurner();
			SoundManager.instance.PurchaseSound();
		}
		else { }

		// Boosters 1–3, 4–6 and 7–9 form three kinds, each sold in amounts of 1, 5 and 10. The
		// first argument of ModifyBooster is the amount and the second is the kind. Only kind 3 is
		// paid in diamonds and so leads to the diamond offer when the player is short.
		if (itemSelectedForPurchase == "Booster")
		{
			// Packs 1 to 6 are paid in coins against booster1price to booster6price. Pack 2, for
			// example, gives 5 boosters of kind 1 for booster2price. A number outside 1 to 9
			// matches no branch, and nothing happens.
			if (itemSelectedForPurchaseNum == 1)
			{
				if (currency >= booster1price)
				{
					ModifyCurrency(-booster1price);
					ModifyBooster(1, 1);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			if (itemSelectedForPurchaseNum == 2)
			{
				if (currency >= booster2price)
				{
					ModifyCurrency(-booster2price);
					ModifyBooster(5, 1);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			if (itemSelectedForPurchaseNum == 3)
			{
				if (currency >= booster3price)
				{
					ModifyCurrency(-booster3price);
					ModifyBooster(10, 1);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			if (itemSelectedForPurchaseNum == 4)
			{
				if (currency >= booster4price)
				{
					ModifyCurrency(-booster4price);
					ModifyBooster(1, 2);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			if (itemSelectedForPurchaseNum == 5)
			{
				if (currency >= booster5price)
				{
					ModifyCurrency(-booster5price);
					ModifyBooster(5, 2);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			if (itemSelectedForPurchaseNum == 6)
			{
				if (currency >= booster6price)
				{
					ModifyCurrency(-booster6price);
					ModifyBooster(10, 2);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else { }
			}

			// Packs 7 to 9 compare specialCurrency with their price and open the diamond offer
			// when it falls short. This is the same pattern as the speed and hot upgrades.
			if (itemSelectedForPurchaseNum == 7)
			{
				if (specialCurrency >= booster7price)
				{
					ModifySpecialCurrency(-booster7price);
					ModifyBooster(1, 3);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else
				{
					OfferDiamonds();
				}
			}

			if (itemSelectedForPurchaseNum == 8)
			{
				if (specialCurrency >= booster8price)
				{
					ModifySpecialCurrency(-booster8price);
					ModifyBooster(5, 3);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else
				{
					OfferDiamonds();
				}
			}

			if (itemSelectedForPurchaseNum == 9)
			{
				if (specialCurrency >= booster9price)
				{
					ModifySpecialCurrency(-booster9price);
					ModifyBooster(10, 3);
					ClosePurchaseScreen();
					SoundManager.instance.PurchaseSound();
				}
				else
				{
					OfferDiamonds();
				}
			}
		}
	}

	/// <summary>
	/// Opens the diamond offer only while gameOnSecond is false; when it is true the click is
	/// ignored. OfferDiamonds itself has no such check, so ConfirmPurchase can still open it.
	/// </summary>
	public void OfferDiamondsFromTop()
	{
		if (gameOnSecond == false)
		{
			OfferDiamonds();
		}
	}

	/// <summary>
	/// Applies the same gameOnSecond gate as OfferDiamondsFromTop, here for the chest offer.
	/// </summary>
	public void OfferChestsFromTop()
	{
		if (gameOnSecond == false)
		{
			OfferChest();
		}
	}

	/// <summary>
	/// Plays the curtain sound and shows the screen at once. Closing goes through
	/// CloseOfferDiamonds rather than a plain SetActive, so the curtain can animate.
	/// </summary>
	public void OfferDiamonds()
	{
		SoundManager.instance.CurtainFunction();
		offerDiamondsScreen.SetActive(true);
	}

	/// <summary>
	/// Setting the animator State to 1 starts the closing curtain, and the coroutine then hides the
	/// screen. Calling SetActive(false) directly here would hide the screen before that animation
	/// had played.
	/// </summary>
	public void CloseOfferDiamonds()
	{
		offerDiamondsCurtainAnimator.SetInteger("State", 1);
		StartCoroutine(CloseOfferDiamondsOrder());
	}

	IEnumerator CloseOfferDiamondsOrder()
	{
		SoundManager.instance.CurtainFunction();
		// WaitForSeconds runs on scaled time, so this half second stretches if Time.timeScale is
		// lowered.
		yield return new WaitForSeconds(0.5f);
		offerDiamondsScreen.SetActive(false);
	}

	/// <summary>
	/// Mirrors OfferDiamonds for the chest offer, except that it activates the screen before
	/// playing the curtain sound.
	/// </summary>
	public void OfferChest()
	{
		offerChestScreen.SetActive(true);
		SoundManager.instance.CurtainFunction();
	}

	public void CloseOfferChest()
	{
		offerChestCurtainAnimator.SetInteger("State", 1);
		StartCoroutine(CloseOfferChestOrder());
	}

	/// <summary>
	/// Uses the same half-second delay as CloseOfferDiamondsOrder, so the chest curtain animation
	/// plays before offerChestScreen is hidden.
	/// </summary>
	IEnumerator CloseOfferChestOrder()
	{
		SoundManager.instance.CurtainFunction();
		yield return new WaitForSeconds(0.5f);
		offerChestScreen.SetActive(false);
	}



	/// <summary>
	/// Sets the State of exactly one of the four tab button animators to 1 and the other three to
	/// 0. For example, "steelbar" lights only steelBarButtonAnimator. Any other string matches no
	/// branch and leaves all four as they were.
	/// </summary>
	public void UpdateButtonAnimators(string screenToOpen)
	{
		if (screenToOpen == "store")
		{
			burnerButtonAnimator.SetInteger("State", 0);
			steelBarButtonAnimator.SetInteger("State", 0);
			storeButtonAnimator.SetInteger("State", 1);
			settingsButtonAnimator.SetInteger("State", 0);
		}
		if (screenToOpen == "burner")
		{
			burnerButtonAnimator.SetInteger("State", 1);
			steelBarButtonAnimator.SetInteger("State", 0);
			storeButtonAnimator.SetInteger("State", 0);
			settingsButtonAnimator.SetInteger("State", 0);
		}
		if (screenToOpen == "steelbar")
		{
			burnerButtonAnimator.SetInteger("State", 0);
			steelBarButtonAnimator.SetInteger("State", 1);
			storeButtonAnimator.SetInteger("State", 0);
			settingsButtonAnimator.SetInteger("State", 0);
		}
		if (screenToOpen == "settings")
		{
			burnerButtonAnimator.SetInteger("State", 0);
			steelBarButtonAnimator.SetInteger("State", 0);
			storeButtonAnimator.SetInteger("State", 0);
			settingsButtonAnimator.SetInteger("State", 1);
		}
	}

	/// <summary>
	/// Toggles the settings panel depending on whether it is currently active. Opening it also
	/// hides the store and puts back its cart button, so the two panels are never left open
	/// together by these methods.
	/// </summary>
	public void OpenCloseSettingsScreen()
	{
		if (settingsScreen.activeInHierarchy == false)
		{

			settingsScreen.SetActive(true);
			settingsButtonCogwheel.SetActive(false);
			settingsButtonX.SetActive(true);

			storeScreen.SetActive(false);
			storeButtonX.SetActive(false);
			storeButtonCart.SetActive(true);

			// The three booster holder animators are set to State 0 while a panel is open; closing
			// sets them back to 1.
			visionBoosterHolderAnimator.SetInteger("State", 0);
			shieldBoosterHolderAnimator.SetInteger("State", 0);
			wealthBoosterHolderAnimator.SetInteger("State", 0);

			UpdateButtonAnimators("settings");
		}
		else
		{
			settingsButtonCogwheel.SetActive(true);
			settingsButtonX.SetActive(false);
			settingsScreen.SetActive(false);

			visionBoosterHolderAnimator.SetInteger("State", 1);
			shieldBoosterHolderAnimator.SetInteger("State", 1);
			wealthBoosterHolderAnimator.SetInteger("State", 1);

			// On close, the highlighted button returns to whichever of the burner or steel bar
			// views is active. If both are active, the later check wins and steelbar is
			// highlighted. If neither is, the animators keep their settings state.
			if (burnerUiMasterHolder.activeInHierarchy == true)
			{
				UpdateButtonAnimators("burner");
			}

			if (steelbarUiMasterHolder.activeInHierarchy == true)
			{
				UpdateButtonAnimators("steelbar");
			}
		}
		// Runs on both open and close, so the tab content always matches selectedSettingsTab when
		// the panel is next shown.
		UpdateSettingsTabs();
	}

	/// <summary>
	/// Each of the five tab handlers stores its tab name and redraws. The name must match one of
	/// the strings UpdateSettingsTabs compares against.
	/// </summary>
	public void SettingsTab1()
	{
		selectedSettingsTab = "Tab1";
		UpdateSettingsTabs();
	}

	public void SettingsTab2()
	{
		selectedSettingsTab = "Tab2";
		UpdateSettingsTabs();
	}

	public void SettingsTab3()
	{
		selectedSettingsTab = "Tab3";
		UpdateSettingsTabs();
	}

	public void SettingsTab4()
	{
		selectedSettingsTab = "Tab4";
		UpdateSettingsTabs();
	}

	public void SettingsTab5()
	{
		selectedSettingsTab = "Tab5";
		UpdateSettingsTabs();
	}

	/// <summary>
	/// Shows the content of the selected tab, hides the other four, and colours its button
	/// selectedTab and the rest unSelectedTab. It also makes the selected button taller: 102 by
	/// 122.5 against 102 by 110, so it stands 12.5 units higher. Any value other than Tab1 to Tab5
	/// changes nothing.
	/// </summary>
	public void UpdateSettingsTabs()
	{
		if (selectedSettingsTab == "Tab1")
		{
			settingsTab1content.SetActive(true);
			settingsTab2content.SetActive(false);
			settingsTab3content.SetActive(false);
			settingsTab4content.SetActive(false);
			settingsTab5content.SetActive(false);

			settingsButton1.color = selectedTab;
			settingsButton2.color = unSelectedTab;
			settingsButton3.color = unSelectedTab;
			settingsButton4.color = unSelectedTab;
			settingsButton5.color = unSelectedTab;

			settingsButton1.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			settingsButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton5.rectTransform.sizeDelta = new Vector2(102, 110f);
		}

		if (selectedSettingsTab == "Tab2")
		{
			settingsTab1content.SetActive(false);
			settingsTab2content.SetActive(true);
			settingsTab3content.SetActive(false);
			settingsTab4content.SetActive(false);
			settingsTab5content.SetActive(false);

			settingsButton1.color = unSelectedTab;
			settingsButton2.color = selectedTab;
			settingsButton3.color = unSelectedTab;
			settingsButton4.color = unSelectedTab;
			settingsButton5.color = unSelectedTab;

			settingsButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton2.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			settingsButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton5.rectTransform.sizeDelta = new Vector2(102, 110f);
		}

		if (selectedSettingsTab == "Tab3")
		{
			settingsTab1content.SetActive(false);
			settingsTab2content.SetActive(false);
			settingsTab3content.SetActive(true);
			settingsTab4content.SetActive(false);
			settingsTab5content.SetActive(false);

			settingsButton1.color = unSelectedTab;
			settingsButton2.color = unSelectedTab;
			settingsButton3.color = selectedTab;
			settingsButton4.color = unSelectedTab;
			settingsButton5.color = unSelectedTab;

			settingsButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton3.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			settingsButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton5.rectTransform.sizeDelta = new Vector2(102, 110f);
		}

		if (selectedSettingsTab == "Tab4")
		{
			settingsTab1content.SetActive(false);
			settingsTab2content.SetActive(false);
			settingsTab3content.SetActive(false);
			settingsTab4content.SetActive(true);
			settingsTab5content.SetActive(false);

			settingsButton1.color = unSelectedTab;
			settingsButton2.color = unSelectedTab;
			settingsButton3.color = unSelectedTab;
			settingsButton4.color = selectedTab;
			settingsButton5.color = unSelectedTab;

			settingsButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton4.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			settingsButton5.rectTransform.sizeDelta = new Vector2(102, 110f);
		}

		if (selectedSettingsTab == "Tab5")
		{
			settingsTab1content.SetActive(false);
			settingsTab2content.SetActive(false);
			settingsTab3content.SetActive(false);
			settingsTab4content.SetActive(false);
			settingsTab5content.SetActive(true);

			settingsButton1.color = unSelectedTab;
			settingsButton2.color = unSelectedTab;
			settingsButton3.color = unSelectedTab;
			settingsButton4.color = unSelectedTab;
			settingsButton5.color = selectedTab;

			settingsButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			settingsButton5.rectTransform.sizeDelta = new Vector2(102, 122.5f);
		}
	}



	/// <summary>
	/// The store counterpart of OpenCloseSettingsScreen. Opening closes settings and resets its
	/// cogwheel and X buttons. Closing restores the booster holders and the burner or steel bar
	/// highlight in the same way.
	/// </summary>
	public void OpenCloseStoreScreen()
	{
		if (storeScreen.activeInHierarchy == false)
		{
			settingsScreen.SetActive(false);
			settingsButtonX.SetActive(false);
			settingsButtonCogwheel.SetActive(true);


			storeScreen.SetActive(true);
			storeButtonCart.SetActive(false);
			storeButtonX.SetActive(true);

			visionBoosterHolderAnimator.SetInteger("State", 0);
			shieldBoosterHolderAnimator.SetInteger("State", 0);
			wealthBoosterHolderAnimator.SetInteger("State", 0);

			UpdateButtonAnimators("store");
		}
		else
		{
			storeButtonCart.SetActive(true);
			storeButtonX.SetActive(false);
			storeScreen.SetActive(false);

			visionBoosterHolderAnimator.SetInteger("State", 1);
			shieldBoosterHolderAnimator.SetInteger("State", 1);
			wealthBoosterHolderAnimator.SetInteger("State", 1);

			if (burnerUiMasterHolder.activeInHierarchy == true)
			{
				UpdateButtonAnimators("burner");
			}

			if (steelbarUiMasterHolder.activeInHierarchy == true)
			{
				UpdateButtonAnimators("steelbar");
			}
		}
		// Called after both branches, so the store tabs, prices and checkmarks are refreshed every
		// time the panel toggles.
		UpdateStoreTabs();
	}

	public void StoreTab1()
	{
		selectedStoreTab = "Tab1";
		UpdateStoreTabs();
	}

	public void StoreTab2()
	{
		selectedStoreTab = "Tab2";
		UpdateStoreTabs();
	}

	public void StoreTab3()
	{
		selectedStoreTab = "Tab3";
		UpdateStoreTabs();
	}

	/// <summary>
	/// Only the map tab calls UpdateMapNews, and it does so before UpdateStoreTabs draws the tab.
	/// </summary>
	public void StoreTab4()
	{
		selectedStoreTab = "Tab4";
		UpdateMapNews();
		UpdateStoreTabs();
	}

	public void StoreTab5()
	{
		selectedStoreTab = "Tab5";
		UpdateStoreTabs();
	}

	/// <summary>
	/// Draws the store tab named by selectedStoreTab with the same show, colour and height scheme
	/// as the settings tabs. Only the map tab (Tab4) sets sliderAnimatorStoreMap State to 1 and
	/// calls UpdateMap(false, false); every other tab sets that State to 0. Tabs 1, 2, 3 and 5 also
	/// show a checkmark for products already bought, or the price otherwise.
	/// </summary>
	public void UpdateStoreTabs()
	{
		if (selectedStoreTab == "Tab1")
		{
			sliderAnimatorStoreMap.SetInteger("State", 0);

			storeTab1content.SetActive(true);
			storeTab2content.SetActive(false);
			storeTab3content.SetActive(false);
			storeTab4content.SetActive(false);
			storeTab5content.SetActive(false);

			storeButton1.color = selectedTab;
			storeButton2.color = unSelectedTab;
			storeButton3.color = unSelectedTab;
			storeButton4.color = unSelectedTab;
			storeButton5.color = unSelectedTab;

			storeButton1.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			storeButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton5.rectTransform.sizeDelta = new Vector2(102, 110f);

			// PlayerPrefs.GetInt returns 0 for a missing key, so a player without the stored flag
			// sees the price. Only a stored value of 1 shows the checkmark.
			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedVisions") == 1){
				visionTabIapPriceHolder.SetActive(false);
				visionTabIapCheckmark.SetActive(true);
			} else{
				// Concatenating the float with an empty string turns it into text with the default
				// float formatting. No currency symbol is added here.
				visionTabIapPriceText.text = unlimitedVisionsPriceFloat + "";
				visionTabIapPriceHolder.SetActive(true);
				visionTabIapCheckmark.SetActive(false);
			}
		}

		if (selectedStoreTab == "Tab2")
		{
			sliderAnimatorStoreMap.SetInteger("State", 0);

			storeTab1content.SetActive(false);
			storeTab2content.SetActive(true);
			storeTab3content.SetActive(false);
			storeTab4content.SetActive(false);
			storeTab5content.SetActive(false);

			storeButton1.color = unSelectedTab;
			storeButton2.color = selectedTab;
			storeButton3.color = unSelectedTab;
			storeButton4.color = unSelectedTab;
			storeButton5.color = unSelectedTab;

			storeButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton2.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			storeButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton5.rectTransform.sizeDelta = new Vector2(102, 110f);

			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedShields") == 1)
			{
				shieldTabIapPriceHolder.SetActive(false);
				shieldTabIapCheckmark.SetActive(true);
			}
			else
			{
				shieldTabIapPriceText.text = unlimitedShieldsPriceFloat + "";
				shieldTabIapPriceHolder.SetActive(true);
				shieldTabIapCheckmark.SetActive(false);
			}
		}

		if (selectedStoreTab == "Tab3")
		{
			sliderAnimatorStoreMap.SetInteger("State", 0);

			storeTab1content.SetActive(false);
			storeTab2content.SetActive(false);
			storeTab3content.SetActive(true);
			storeTab4content.SetActive(false);
			storeTab5content.SetActive(false);

			storeButton1.color = unSelectedTab;
			storeButton2.color = unSelectedTab;
			storeButton3.color = selectedTab;
			storeButton4.color = unSelectedTab;
			storeButton5.color = unSelectedTab;

			storeButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton3.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			storeButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton5.rectTransform.sizeDelta = new Vector2(102, 110f);

			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedWealth") == 1)
			{
				wealthTabIapPriceHolder.SetActive(false);
				wealthTabIapCheckmark.SetActive(true);
			}
			else
			{
				wealthTabIapPriceText.text = unlimitedWealthPriceFloat + "";
				wealthTabIapPriceHolder.SetActive(true);
				wealthTabIapCheckmark.SetActive(false);
			}
		}

		if (selectedStoreTab == "Tab4")
		{
			sliderAnimatorStoreMap.SetInteger("State", 1);

			UpdateMap(false, false);

			storeTab1content.SetActive(false);
			storeTab2content.SetActive(false);
			storeTab3content.SetActive(false);
			storeTab4content.SetActive(true);
			storeTab5content.SetActive(false);

			storeButton1.color = unSelectedTab;
			storeButton2.color = unSelectedTab;
			storeButton3.color = unSelectedTab;
			storeButton4.color = selectedTab;
			storeButton5.color = unSelectedTab;

			storeButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton4.rectTransform.sizeDelta = new Vector2(102, 122.5f);
			storeButton5.rectTransform.sizeDelta = new Vector2(102, 110f);
		}

		if (selectedStoreTab == "Tab5")
		{
			sliderAnimatorStoreMap.SetInteger("State", 0);

			storeTab1content.SetActive(false);
			storeTab2content.SetActive(false);
			storeTab3content.SetActive(false);
			storeTab4content.SetActive(false);
			storeTab5content.SetActive(true);

			storeButton1.color = unSelectedTab;
			storeButton2.color = unSelectedTab;
			storeButton3.color = unSelectedTab;
			storeButton4.color = unSelectedTab;
			storeButton5.color = selectedTab;

			storeButton1.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton2.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton3.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton4.rectTransform.sizeDelta = new Vector2(102, 110f);
			storeButton5.rectTransform.sizeDelta = new Vector2(102, 122.5f);


			// The IAP tab repeats the per-product check for shields, visions, wealth and double
			// coins. It reads the same PlayerPrefs flags as tabs 1 to 3, so both places show the
			// same state.
			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedShields") == 1)
			{
				iapTabShieldIapPriceHolder.SetActive(false);
				iapTabShieldIapCheckmark.SetActive(true);
			}
			else
			{
				iapTabShieldIapPriceText.text = unlimitedShieldsPriceFloat + "";
				iapTabShieldIapPriceHolder.SetActive(true);
				iapTabShieldIapCheckmark.SetActive(false);
			}

			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedVisions") == 1){
				iapTabVisionIapPriceHolder.SetActive(false);
				iapTabVisionIapCheckmark.SetActive(true);
			} else{
				iapTabVisionIapPriceText.text = unlimitedVisionsPriceFloat + "";
				iapTabVisionIapPriceHolder.SetActive(true);
				iapTabVisionIapCheckmark.SetActive(false);
			}

			if (PlayerPrefs.GetInt("hasPurchasedUnlimitedWealth") == 1)
			{
				iapTabWealthIapPriceHolder.SetActive(false);
				iapTabWealthIapCheckmark.SetActive(true);
			}
			else
			{
				iapTabWealthIapPriceText.text = unlimitedWealthPriceFloat + "";
				iapTabWealthIapPriceHolder.SetActive(true);
				iapTabWealthIapCheckmark.SetActive(false);
			}

			if (PlayerPrefs.GetInt("hasPurchasedDoubleCoins") == 1)
			{
				iapTabDoubleCoinsPriceHolder.SetActive(false);
				iapTabDoubleCoinsCheckmark.SetActive(true);
			}
			else
			{
				iaptabDoubleCoinsPriceText.text = doubleCoinsPriceFloat + "";
				iapTabDoubleCoinsPriceHolder.SetActive(true);
				iapTabDoubleCoinsCheckmark.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each IAP button opens the purchase screen with 0 as the number, since none of these products
	/// uses a slot.
	/// </summary>
	public void ClickPurchaseUnlimitedVisions()
	{
		OpenPurchaseScreen("VisionIap",0);
	}

	public void ClickPurchaseUnlimitedShield()
	{
		OpenPurchaseScreen("ShieldIap", 0);
	}

	public void ClickPurchaseUnlimitedWealth()
	{
		OpenPurchaseScreen("WealthIap", 0);
	}

	public void ClickPurchaseDoubleCoins()
	{
		OpenPurchaseScreen("DoubleCoins", 0);
	}

	/// <summary>
	/// number is the booster pack, 1 to 9, which ConfirmPurchase maps to a kind and an amount.
	/// </summary>
	public void ClickPurchaseBooster(int number)
	{
		OpenPurchaseScreen("Booster", number);
	}

	/// <summary>
	/// The character at position number in the burnerOwnage save string decides the click: only 'a'
	/// opens the purchase screen, and any other character leaves it ignored. The string must be at
	/// least number + 1 characters long, or the indexing throws.
	/// </summary>
	public void ClickBurnerButton(int number)
	{
		if (PlayerPrefs.GetString("burnerOwnage")[number] == 'a')
		{
			OpenPurchaseScreen("Burner", number);
		}
	}

	/// <summary>
	/// type selects the map upgrade: 0 mines, 1 speed, 2 cold, 3 hot. Each branch needs the clicked
	/// button, read from EventSystem.current.currentSelectedGameObject, to sit three levels below a
	/// holder in the upgrade list, because that holder's sibling index becomes the slot index.
	/// Types 1 to 3 also require the stored Hiscore to reach their requirement; below it the click
	/// does nothing.
	/// </summary>
	public void PurchaseMapUpgrade(int type)
	{

		// Remove mines has no Hiscore requirement. It clears its new flag and refreshes the news
		// markers before opening the purchase screen.
		if (type == 0)
		{
			GameObject holder = EventSystem.current.currentSelectedGameObject.transform.parent.parent.parent.gameObject;
			removeMinesIsNew = false;
			UpdateMapNews();
			int mapUpgradesIndex = holder.transform.GetSiblingIndex();
			// Each run of 11 sibling positions takes one more off the index. Siblings 0 to 10 keep
			// their number, 11 to 21 drop by one (sibling 12 gives slot 11), and 22 to 32 drop by
			// two (sibling 25 gives slot 23). Every branch uses the same arithmetic, so slot
			// numbers agree across the four upgrade types.
			mapUpgradesIndex -= mapUpgradesIndex / 11;
			OpenPurchaseScreen("RemoveMines", mapUpgradesIndex);
		}
		if (type == 1)
		{
			if (PlayerPrefs.GetInt("Hiscore") >= requirementToSpeedUpgrade)
			{
				speedIsNew = false;
				UpdateMapNews();

				GameObject holder = EventSystem.current.currentSelectedGameObject.transform.parent.parent.parent.gameObject;
				int mapUpgradesIndex = holder.transform.GetSiblingIndex();
				mapUpgradesIndex -= mapUpgradesIndex / 11;
				// Reads the single character at this slot of mapUpgradesSpeed and converts it to a
				// number with DataManager.IntFromAlphabet. mapUpgradesIndex must be within the
				// string's length.
				int numberAtIndex = DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("mapUpgradesSpeed")[mapUpgradesIndex] + "");

				// A value of 0 sends the player to buy the slot. Any other value stores the slot
				// in selectedIndexToChangeState and opens the change-upgrade screen for it. Speed
				// is the only type here that reads its save string before choosing a screen.
				if (numberAtIndex == 0)
				{
					OpenPurchaseScreen("SpeedUpgrade", mapUpgradesIndex);
				}
				else
				{

					selectedIndexToChangeState = mapUpgradesIndex;
					OpenChangeUpgradeScreen(mapUpgradesIndex);
				}
			}
			else { }
		}
		if (type == 2)
		{
			if (PlayerPrefs.GetInt("Hiscore") >= requirementToColdUpgrade)
			{
				coldUpgradeIsNew = false;
				UpdateMapNews();

				GameObject holder = EventSystem.current.currentSelectedGameObject.transform.parent.parent.parent.gameObject;
				int mapUpgradesIndex = holder.transform.GetSiblingIndex();
				mapUpgradesIndex -= mapUpgradesIndex / 11;
				// Cold and hot open their purchase screens directly, without checking their own
				// save strings.
				OpenPurchaseScreen("ColdUpgrade", mapUpgradesIndex);
			}
			else { }
		}
		if (type == 3)
		{
			if (PlayerPrefs.GetInt("Hiscore") >= requirementToHotUpgrade)
			{
				hotUpgradeIsNew = false;
				UpdateMapNews();

				GameObject holder = EventSystem.current.currentSelectedGameObject.transform.parent.parent.parent.gameObject;
				int mapUpgradesIndex = holder.transform.GetSiblingIndex();
				mapUpgradesIndex -= mapUpgradesIndex / 11;
				OpenPurchaseScreen("HotUpgrade", mapUpgradesIndex);
			}
			else { }
		}
	}
}
