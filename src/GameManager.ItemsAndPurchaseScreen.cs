/*
 * Drives the shop's item lists, the equipped burner and steel bar, the per-item save strings and
 * the purchase pop-up. Ownership is kept in PlayerPrefs strings with one character per item,
 * indexed by the item's sibling position under a UI holder. WriteSaveString creates, pads and
 * updates those strings, and the Update methods read them back to refresh list rows or swap the
 * active scene objects. SaveSteelbars unlocks steel bars from the stored high score through
 * WriteSaveString. OpenPurchaseScreen fills one shared pop-up for in-app, coin and diamond offers
 * and records which item is selected; ClosePurchaseScreen hides it after a curtain animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Refreshes every burner row in the shop. A row's sibling index is its item number: it indexes
    /// burnerPowerList, burnerSpritesList, burnerPricesList and the character in the "burnerOwnage"
    /// string. The stored string must already hold a character for every row, or the character
    /// lookup throws, so WriteSaveString has to create the key before this runs.
    /// </summary>
    public void UpdateBurnerUserInterfaceList()
    {
        foreach (Transform entry in burnerUiHolder.transform)
        {
            // Fixed child path for a row: child 1 holds the picture (child 0) and the power label
            // (child 1); child 2, child 0 holds the price panel (child 1) and the owned marker
            // (child 2). Moving those children in the prefab breaks every lookup here.
            entry.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = burnerPowerList[entry.GetSiblingIndex()] + "";
            entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = burnerSpritesList[entry.GetSiblingIndex()];
            FixImageSize(entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>(), 0, 0);

            // A 'b' marks the burner as owned. An owned row hides the price panel, shows the owned
            // marker and tints the picture with ownedItem.
            if (PlayerPrefs.GetString("burnerOwnage")[entry.GetSiblingIndex()] == 'b')
            {
                entry.GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(false);
                entry.GetChild(2).GetChild(0).GetChild(2).gameObject.SetActive(true);
                entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = ownedItem;
            }

            else
            {
                // Not owned: the price panel is shown with the price from the same index, and the
                // picture gets the notOwnedItem tint.
                entry.GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(true);
                entry.GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = burnerPricesList[entry.GetSiblingIndex()] + "";
                entry.GetChild(2).GetChild(0).GetChild(2).gameObject.SetActive(false);
                entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = notOwnedItem;

            }
        }

    }

    /// <summary>
    /// Same row refresh as the burner list, for steel bars. These rows show no power value, and the
    /// unowned label shows steelbarRequirements (the high score that unlocks the bar) instead of a
    /// price.
    /// </summary>
    public void UpdateSteelbarUserInterfaceList()
    {
        foreach (Transform entry in steelbarUiHolder.transform)
        {
            entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().sprite = steelbarSprites[entry.GetSiblingIndex()];
            FixImageSize(entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>(), 0, 0);

            // Reads "steelbarOwnage" by sibling index, so that string needs at least as many
            // characters as steelbarUiHolder has children.
            if (PlayerPrefs.GetString("steelbarOwnage")[entry.GetSiblingIndex()] == 'b')
            {
                entry.GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(false);
                entry.GetChild(2).GetChild(0).GetChild(2).gameObject.SetActive(true);
                // Owned steel bars use their own ownedSteelbar tint, while unowned ones share
                // notOwnedItem with the burners.
                entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = ownedSteelbar;
            }

            else
            {
                entry.GetChild(2).GetChild(0).GetChild(1).gameObject.SetActive(true);
                entry.GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = steelbarRequirements[entry.GetSiblingIndex()] + "";
                entry.GetChild(2).GetChild(0).GetChild(2).gameObject.SetActive(false);
                entry.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = notOwnedItem;
               
            }
        }
    }
    /// <summary>
    /// Sizes the image's RectTransform to the pixel width and height of its sprite's texture. For
    /// example, a 64×32 texture gives a sizeDelta of (64, 32). Only the sprite decides the size;
    /// the two int arguments do not enter the calculation. The sprite must be assigned before the
    /// call.
    /// </summary>
    public void FixImageSize(Image entryImage, int maxWidth, int maxHeight)
    {
        entryImage.rectTransform.sizeDelta = new Vector2(entryImage.sprite.texture.width, entryImage.sprite.texture.height);

    }
 
    /// <summary>
    /// Equips selectedBurner in the scene. The ownership character is converted with DataManager's
    /// IntFromAlphabet, and the swap happens only when that value is 1; otherwise the current
    /// burner stays active.
    /// </summary>
    public void UpdateBurner()
    {
        if (DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("burnerOwnage")[selectedBurner] + "") == 1)
        {
            // Deactivates every burner first so that exactly one child of burnerHolder stays
            // active. The children's order must match the burner indices used in the lists and the
            // save string.
            foreach (Transform entry in burnerHolder.transform)
            {
                entry.gameObject.SetActive(false);
            }
            burnerHolder.transform.GetChild(selectedBurner).gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Equips selectedSteelbar when its ownership character converts to 1. It switches the full
    /// collider set, resizes the bottom collider, swaps the hot-object sprite and resizes the three
    /// trails to match.
    /// </summary>
    public void UpdateSteelbar()
    {
        if (DataManager.instance.IntFromAlphabet(PlayerPrefs.GetString("steelbarOwnage")[selectedSteelbar] + "") == 1)
        {
            // Turns off all collider sets before turning on the selected one, so colliders from
            // two bars never stay active together.
            foreach (Transform entry in steelbarFullCollidersHolder.transform)
            {
                entry.gameObject.SetActive(false);
            }
            // Only the bottom collider's width changes; its height is kept. bottomColliderWidths
            // is indexed by the same steel bar number as the sprites and collider children.
            steelbarBottomCollider.size = new Vector2(bottomColliderWidths[selectedSteelbar], steelbarBottomCollider.size.y);
            steelbarFullCollidersHolder.transform.GetChild(selectedSteelbar).gameObject.SetActive(true);
            hotObjectSprite.sprite = steelbarSprites[selectedSteelbar];

            // The coloured and hot trails are drawn 0.1 narrower than the bar, and the black trail
            // at the full width. For example, a width of 1.2 gives 1.1 for the coloured and hot
            // trails and 1.2 for the black one.
            objectTrailColored.startWidth = bottomColliderWidths[selectedSteelbar] - 0.1f;
            objectTrailColored.endWidth = bottomColliderWidths[selectedSteelbar] - 0.1f;

            objectTrailBlack.startWidth = bottomColliderWidths[selectedSteelbar];
            objectTrailBlack.endWidth = bottomColliderWidths[selectedSteelbar];

            objectTrailHot.startWidth = bottomColliderWidths[selectedSteelbar] - 0.1f;
            objectTrailHot.endWidth = bottomColliderWidths[selectedSteelbar] - 0.1f;

        }
    }

    /// <summary>
    /// Unlocks every steel bar whose requirement is at or below the saved "Hiscore". For example,
    /// requirements [0, 50, 200] and a high score of 120 write 'b' at indices 0 and 1 and leave
    /// index 2 as it is.
    /// </summary>
    public void SaveSteelbars()
    {
        int hiscore = PlayerPrefs.GetInt("Hiscore");
        foreach (int entry in steelbarRequirements)
        {
            if (hiscore >= entry)
            {
              // The index comes from IndexOf, which returns the first list position holding that
              // requirement value. WriteSaveString never lowers a stored character for this key,
              // so calling this again is harmless.
              WriteSaveString(false, "b", steelbarRequirements.IndexOf(entry), "steelbarOwnage");
            }
        }
    }

    /// <summary>
    /// Creates or updates the one-character-per-item save string named by saveType. With
    /// addOnlyNewZeros true, it only makes sure the key exists and is long enough. With false, it
    /// also writes newState at index. newState must be a single character, since char.Parse rejects
    /// longer strings, and index must fall inside the padded string.
    /// </summary>
    public void WriteSaveString(bool addOnlyNewZeros, String newState, int index, String saveType)
    {
        // Stays null unless the key already exists. That null is what tells the code further down
        // whether to keep the freshly built default string.
        String savedString = null;

        String fileSaveStringText = string.Empty;

        GameObject targetHolder = null;

        // The holder's child count sets the string length. Burner ownership is sized by
        // burnerHolder (the scene burners), steel bars by their UI list, and every map key by
        // upgradeMapListHolder.
        if (saveType == "burnerOwnage")
        {
            targetHolder = burnerHolder;

        }
        if (saveType == "steelbarOwnage")
        {
            targetHolder = steelbarUiHolder;

        }
        if (saveType == "mapUpgradesMines")
        {
            targetHolder = upgradeMapListHolder;

        }
        if (saveType == "mapUpgradesSpeed")
        {
            targetHolder = upgradeMapListHolder;

        }
        if (saveType == "mapUpgradesCold")
        {
            targetHolder = upgradeMapListHolder;

        }
        if (saveType == "mapUpgradesHot")
        {
            targetHolder = upgradeMapListHolder;

        }
        if (saveType == "mapReaches")
        {
            targetHolder = upgradeMapListHolder;

        }


        // For a saveType outside the seven handled keys, targetHolder stays null and nothing is
        // read or written.
        if (targetHolder != null)
        {

            if (PlayerPrefs.HasKey(saveType))
            {
                savedString = PlayerPrefs.GetString(saveType);
            }

            else
            {
                // No saved key: builds one character per holder child. The first entry of the two
                // ownage keys starts as 'b', so item 0 counts as owned; everything else starts as
                // 'a'. For example, three burners give "baa" and three map layers give "aaa".
                foreach (Transform entry in targetHolder.transform)
                {
                    if (entry.GetSiblingIndex() == 0)
                    {
                        if (saveType == "burnerOwnage" || saveType == "steelbarOwnage")
                        {
                            fileSaveStringText += "b";
                       
                        }
                        else
                        {
                            fileSaveStringText += "a";
                        }

                    }
                    else
                    {
                        fileSaveStringText += "a";
                    }
                }

            }


            // An existing save replaces the default string. The default is built only when no key
            // exists, so this never discards a real save.
            if (savedString != null)
            {
                fileSaveStringText = savedString;
            }

            // The string is padded with 'a' up to the holder's own child count.
            if (targetHolder.transform.childCount > fileSaveStringText.Length)
            {
                // For example, a saved "ba" with four holder children becomes "baaa", so items
                // added to the holder later read as 'a'.
                int missingCount = targetHolder.transform.childCount - fileSaveStringText.Length;
                for (int i = 0; i < missingCount; i++)
                {
                    fileSaveStringText += "a";

                }
            }

            // The stored character is only ever raised. If the current character ranks at or above
            // newState by IntFromAlphabet, the current one is kept. "mapUpgradesSpeed" skips that
            // check and may be set lower.
            if (!addOnlyNewZeros)
            {
                String currentChar = fileSaveStringText[index] + "";

                if (saveType != "mapUpgradesSpeed")
                {
                    if (DataManager.instance.IntFromAlphabet(currentChar) >= DataManager.instance.IntFromAlphabet(newState))
                    {
                        newState = currentChar;
                    }
                }

                // Strings are immutable, so the single character is replaced through a
                // StringBuilder and the result is turned back into a string.
                StringBuilder sb = new StringBuilder(fileSaveStringText);
                sb[index] = char.Parse(newState);
                fileSaveStringText = sb + "";

            }

            // Saved in every handled case, including addOnlyNewZeros, so a missing key is created
            // with its default characters.
            PlayerPrefs.SetString(saveType, fileSaveStringText);
        }
    }
    /// <summary>
    /// Fills the shared purchase pop-up for one offer. It first hides the booster animators, plays
    /// the curtain sound, and turns off every optional button, price holder and amount display.
    /// Then the branch matching identifier turns back on only what that offer needs. An unmatched
    /// identifier leaves the pop-up open in this reset state with the generic purchase button
    /// showing.
    /// </summary>
    public void OpenPurchaseScreen(String identifier, int num)
    {
        visionBoosterHolderAnimator.SetInteger("State", 0);
        wealthBoosterHolderAnimator.SetInteger("State", 0);
        shieldBoosterHolderAnimator.SetInteger("State", 0);
        SoundManager.instance.CurtainFunction();
        purchaseScreenPurchaseButtonCoin.SetActive(false);
        purchaseScreenPurchaseButtonDiamond.SetActive(false);
        purchaseScreenCoinAmount.text = string.Empty;
        purchaseScreenIapPriceText.text = string.Empty;
        purchaseScreen.SetActive(true);
        purchaseScreenCoinPriceHolder.SetActive(false);
        purchaseScreenAdPriceHolder.SetActive(false);
        purchaseScreenIapPurchaseButton.SetActive(false);
        purchaseScreenPurchaseButton.SetActive(true);
        // Resets the tint left by an unowned burner preview. Only the "Burner" branch sets
        // notOwnedItem again.
        purchaseScreenItemImage.color = ownedItem;

        purchaseScreenInfiniteAmount.SetActive(false);
        purchaseScreenAmountHolder.SetActive(false);

        // The four in-app offers swap the generic purchase button for the in-app one and store
        // their key in currentIapItemIdentifierSelectedForPurchase. They leave
        // itemSelectedForPurchase as it was.
        if (identifier == "DoubleCoins")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            currentIapItemIdentifierSelectedForPurchase = "doubleCoins";
            purchaseScreenIapPurchaseButton.SetActive(true);
            purchaseScreenPurchaseButton.SetActive(false);
            purchaseScreenItemImage.sprite = doubleCoinsSprite;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "DOUBLE COINS";
            purchaseScreenInfoText.text = "EARN DOUBLE COINS";                
            // The price label is the float field converted to text without formatting.
            purchaseScreenIapPriceText.text = doubleCoinsPriceFloat +"";
            
        }

        if (identifier == "ShieldIap")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            currentIapItemIdentifierSelectedForPurchase = "unlimitedShields";
            purchaseScreenIapPurchaseButton.SetActive(true);
            purchaseScreenPurchaseButton.SetActive(false);
            purchaseScreenItemImage.sprite = unlimitedShieldsSprite;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "UNLIMITED REDS";
            purchaseScreenInfoText.text = "UNLIMITED RED POTIONS";
            purchaseScreenAmountText.text = string.Empty;
            // The unlimited potions show the infinity marker in the amount holder in place of a
            // numeric amount.
            purchaseScreenInfiniteAmount.SetActive(true);
            purchaseScreenAmountHolder.SetActive(true);
            purchaseScreenIapPriceText.text = unlimitedShieldsPriceFloat + "";

        }
        if (identifier == "VisionIap")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            currentIapItemIdentifierSelectedForPurchase = "unlimitedVisions";
            purchaseScreenIapPurchaseButton.SetActive(true);
            purchaseScreenPurchaseButton.SetActive(false);
            purchaseScreenItemImage.sprite = unlimitedVisionsSprite;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "UNLIMITED PURPLES";
            purchaseScreenInfoText.text = "UNLIMITED PURPLE POTIONS";
            purchaseScreenAmountText.text = string.Empty;
            purchaseScreenInfiniteAmount.SetActive(true);
            purchaseScreenAmountHolder.SetActive(true);
            purchaseScreenIapPriceText.text = unlimitedVisionsPriceFloat + "";
        }

        if (identifier == "WealthIap")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            currentIapItemIdentifierSelectedForPurchase = "unlimitedWealth";
            purchaseScreenIapPurchaseButton.SetActive(true);
            purchaseScreenPurchaseButton.SetActive(false);
            purchaseScreenItemImage.sprite = unlimitedWealthSprite;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "UNLIMITED YELLOWS";
            purchaseScreenInfoText.text = "UNLIMITED YELLOW POTIONS";
            purchaseScreenAmountText.text = string.Empty;
            purchaseScreenInfiniteAmount.SetActive(true);
            purchaseScreenAmountHolder.SetActive(true);
            purchaseScreenIapPriceText.text = unlimitedWealthPriceFloat + "";
        }


        // Layer upgrades use num as a 1-based layer number. The layer label reads (num-1)*100 to
        // num*100, so num 3 shows "200-300". The info block is shifted down 24 to leave room for
        // that label.
        if (identifier == "ColdUpgrade")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -24);

            purchaseScreenLayerText.text = (num - 1) * 100 + "-" + num * 100 + string.Empty;
            purchaseScreenPurchaseButtonCoin.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);
            itemSelectedForPurchase = "ColdUpgrade";
            itemSelectedForPurchaseNum = num;
            // Cold upgrades cost 50 coins per layer number, so layer 3 costs 150.
            purchaseScreenPriceText.text = (50 * num) + string.Empty;
            purchaseScreenItemImage.sprite = coldUpgradeSpriteBig;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "COLD UPGRADE";
            purchaseScreenInfoText.text = "SMALLER COLD WATER POCKETS";
            


        }
        if (identifier == "HotUpgrade")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -24);

            purchaseScreenLayerText.text = (num - 1) * 100 + "-" + num * 100 + string.Empty;
            purchaseScreenPurchaseButtonDiamond.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);
            itemSelectedForPurchase = "HotUpgrade";
            itemSelectedForPurchaseNum = num;
            // Hot upgrades are paid with diamonds, at 2 per layer number; layer 3 costs 6.
            purchaseScreenPriceText.text = (2* num) + string.Empty;
            purchaseScreenItemImage.sprite = hotUpgradeSpriteBig;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "HOT UPGRADE";
            purchaseScreenInfoText.text = "LARGER HOT WATER POCKETS";
            
        }


        if (identifier == "RemoveMines")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -24);

            purchaseScreenLayerText.text = (num - 1) * 100 + "-" + num * 100 + string.Empty;
            purchaseScreenPurchaseButtonCoin.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);
            itemSelectedForPurchase = "RemoveMines";
            itemSelectedForPurchaseNum = num;
            // Removing mines costs 10 coins per layer number.
            purchaseScreenPriceText.text = (10 * num) + string.Empty;
            purchaseScreenItemImage.sprite = removeMinesSprite;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "REMOVE MINES";
            purchaseScreenInfoText.text = "REMOVES MINES FROM THIS LAYER";
            
        }


        if (identifier == "SpeedUpgrade")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -24);

            purchaseScreenLayerText.text = (num - 1) * 100 + "-" + num * 100 + string.Empty;
            purchaseScreenPurchaseButtonDiamond.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);
            itemSelectedForPurchase = "SpeedUpgrade";
            itemSelectedForPurchaseNum = num;
            // The boost costs one diamond per layer number and shows the slowSpriteMedium sprite.
            purchaseScreenPriceText.text = num + string.Empty;
            purchaseScreenItemImage.sprite = slowSpriteMedium;
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "BOOST";
            purchaseScreenInfoText.text = "ADDS A BOOST TO THIS LAYER";
           

        }

        // Unlike the layer offers, num here is a 0-based index straight into the burner price,
        // power and sprite lists. It is stored in itemSelectedForPurchaseNum for the purchase
        // step.
        if (identifier == "Burner")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            purchaseScreenItemImage.color = notOwnedItem;
            purchaseScreenPurchaseButtonCoin.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);
            purchaseScreenBurnerPowerHolder.SetActive(true);
            itemSelectedForPurchase = "Burner";
            itemSelectedForPurchaseNum = num;
            purchaseScreenPriceText.text = burnerPricesList[num] + string.Empty;
            purchaseScreenBurnerPowerText.text = burnerPowerList[num] + string.Empty;
            purchaseScreenItemImage.sprite = burnerSpritesList[num];
            purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
            purchaseScreenHeaderText.text = "BURNER";
            purchaseScreenInfoText.text = "GET MORE LIVES WITH A BETTER BURNER";
            
        }
        else
        {
            purchaseScreenBurnerPowerHolder.SetActive(false);
        }

        // Boosters 1–3 are purple potions, 4–6 red and 7–9 yellow, each in amounts of 1, 5 and 10.
        // Purple and red are bought with coins, yellow with diamonds. A num outside 1–9 leaves the
        // image, header and purchase buttons as they were.
        if (identifier == "Booster")
        {
            purchaseScreenInfoHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            purchaseScreenLayerText.text = string.Empty;
            purchaseScreenAmountHolder.SetActive(true);
            purchaseScreenCoinPriceHolder.SetActive(true);

            itemSelectedForPurchase = "Booster";
            itemSelectedForPurchaseNum = num;
            if (num == 1)
            {
                purchaseScreenPriceText.text = booster1price+ string.Empty;
                purchaseScreenItemImage.sprite = booster1sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "PURPLE POTION";
                purchaseScreenAmountText.text = "1" ;
                purchaseScreenInfoText.text = "IMPROVE THE VIEW WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);

            }

            if (num == 2)
            {
                purchaseScreenPriceText.text = booster2price + string.Empty;
                purchaseScreenItemImage.sprite = booster2sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "PURPLE POTION";
                purchaseScreenAmountText.text = "5";
                purchaseScreenInfoText.text = "IMPROVE THE VIEW WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);
            }

            if (num == 3)
            {
                purchaseScreenPriceText.text = booster3price + string.Empty;
                purchaseScreenItemImage.sprite = booster3sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "PURPLE POTION";
                purchaseScreenAmountText.text = "10" ;
                purchaseScreenInfoText.text = "IMPROVE THE VIEW WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);
            }


            if (num == 4)
            {
                purchaseScreenPriceText.text = booster4price + string.Empty;
                purchaseScreenItemImage.sprite = booster4sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "RED POTION";
                purchaseScreenAmountText.text = "1";
                purchaseScreenInfoText.text = "GET ONE EXTRA LIFE WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);

            }

            if (num == 5)
            {
                purchaseScreenPriceText.text = booster5price + string.Empty;
                purchaseScreenItemImage.sprite = booster5sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "RED POTION";
                purchaseScreenAmountText.text = "5";
                purchaseScreenInfoText.text = "GET ONE EXTRA LIFE WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);
            }

            if (num == 6)
            {
                purchaseScreenPriceText.text = booster6price + string.Empty;
                purchaseScreenItemImage.sprite = booster6sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "RED POTION";
                purchaseScreenAmountText.text = "10" ;
                purchaseScreenInfoText.text = "GET ONE EXTRA LIFE WITH THIS POTION";
                purchaseScreenPurchaseButtonCoin.SetActive(true);
            }



            if (num == 7)
            {
                purchaseScreenPriceText.text = booster7price + string.Empty;
                purchaseScreenItemImage.sprite = booster7sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "YELLOW POTION";
                purchaseScreenAmountText.text = "1" ;
                purchaseScreenInfoText.text = "FIND MORE COINS WITH THIS POTION";
                purchaseScreenPurchaseButtonDiamond.SetActive(true);


            }
            if (num == 8)
            {
                purchaseScreenPriceText.text = booster8price + string.Empty;
                purchaseScreenItemImage.sprite = booster8sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "YELLOW POTION";
                purchaseScreenAmountText.text = "5";
                purchaseScreenInfoText.text = "FIND MORE COINS WITH THIS POTION";
                purchaseScreenPurchaseButtonDiamond.SetActive(true);
            }

            if (num == 9)
            {
                purchaseScreenPriceText.text = booster9price + string.Empty;
                purchaseScreenItemImage.sprite = booster9sprite;
                purchaseScreenItemImage.rectTransform.sizeDelta = new Vector2(purchaseScreenItemImage.sprite.texture.width, purchaseScreenItemImage.sprite.texture.height);
                purchaseScreenHeaderText.text = "YELLOW POTION";
                purchaseScreenAmountText.text = "10" ;
                purchaseScreenInfoText.text = "FIND MORE COINS WITH THIS POTION";
                purchaseScreenPurchaseButtonDiamond.SetActive(true);
            }



           

        }
    }

    /// <summary>
    /// Starts the curtain animation right away and leaves hiding the pop-up to the coroutine, which
    /// must run on this active MonoBehaviour.
    /// </summary>
    public void ClosePurchaseScreen()
    {
        confirmPurchaseCurtainAnimator.SetInteger("State", 1);
        StartCoroutine(ClosePurchaseScreenOrder());

    }

    /// <summary>
    /// Waits half a second so the curtain covers the pop-up before it is deactivated.
    /// </summary>
    IEnumerator ClosePurchaseScreenOrder()
    {
        SoundManager.instance.CurtainFunction();
        yield return new WaitForSeconds(0.5f);
        purchaseScreen.SetActive(false);

        // The booster animators are set back to state 1 only when neither the store nor the
        // game-over screen is active. This undoes the state 0 set by OpenPurchaseScreen only on
        // the gameplay view.
        if (!storeScreen.activeInHierarchy && !gameOverScreen.activeInHierarchy)
        {
            visionBoosterHolderAnimator.SetInteger("State", 1);
            wealthBoosterHolderAnimator.SetInteger("State", 1);
            shieldBoosterHolderAnimator.SetInteger("State", 1);

        }
    }
}
