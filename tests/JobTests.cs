/*
 * Drives the game end to end through the Play harness. Each test builds a Play, sometimes with
 * saved preferences, and feeds Run scripted steps such as click, wait, hold, key, scroll and
 * select. It then checks saved preferences through Play.Int and Play.Saved, GameManager's static
 * fields, scene objects, and whether named objects are open. Run returns text that the tests
 * search for sound names and store messages. The stubs steer outside effects:
 * UnityPurchasing.MarkPaid lets one purchase through, and Advertisement.nextResult sets how the
 * next video ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// One test a job of ../shared/JOBS.md, started as the program starts it.
public class JobTests
{
    [Fact]
    public void J1_FirstLaunchRunsTheTutorialAndTheNextLaunchGoesToTheMenu()
    {
        // A fresh temporary file shared by both Play instances, so the second launch reads what
        // the first one saved.
        string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        var play = new Play(false, prefs);
        // First-launch defaults: one burner and one steel bar marked b, and all 60 speed-upgrade
        // letters at a.
        Assert.Equal(("baaaa", "baaaaaaa", new string('a', 60)), (Play.Saved("burnerOwnage"), Play.Saved("steelbarOwnage"), Play.Saved("mapUpgradesSpeed")));
        // Booster1 and Booster2 start at 2, which is why J5 and J7 count from 2.
        Assert.Equal(new[] { 0, 0, 0, 2, 2, 0, 1 }, new[] { "Currency", "SpecialCurrency", "Chests", "Booster1", "Booster2", "Booster3", "LanguageNumber" }.Select(Play.Int));

        var tips = new List<(string, int)>();
        play.Run("wait 3");
        // At most 12 rounds, ending early once TutorialCompleted exists. Each round records the
        // tip on screen with the depth, taken as the bar's negated y and truncated, then closes it
        // and waits 8 seconds.
        for (int i = 0; i < 12 && !PlayerPrefs.HasKey("TutorialCompleted"); i++)
        {
            if (play.Open("tutorialScreen")) tips.Add((play.gm.tutorialScreenText.text, (int)-play.Bar.y));
            play.Run("click GameManager.CloseTutorialTip", "wait 8");
        }
        Assert.Equal(new[] { "PRESS THE SCREEN TO MOVE", "COLLECT HOT WATER TO KEEP YOUR STEELBAR GOING!", "TRY NOT TO MISS THE HOT WATER POCKETS",
            "COLD WATER COOLS YOUR STEELBAR! AVOID THEM!", "TRY NOT TO HIT THE COLD WATER POCKETS", "WATCH OUT FOR THE MINES!",
            "TRY NOT TO HIT THE MINES", "TUTORIAL COMPLETED!" }, tips.Select(t => t.Item1));
        // Dropping the TRY tips and the first tip leaves the hot, cold, mine and completed tips,
        // met at depths 23, 65, 108 and 150.
        Assert.Equal(new[] { 23, 65, 108, 150 }, tips.Where(t => !t.Item1.StartsWith("TRY")).Skip(1).Select(t => t.Item2));
        Assert.Equal(3, GameManager.heatFloat);
        Assert.True(play.Open("menuScreen"));
        // Writes the preferences to the file before the second launch reads them.
        PlayerPrefs.Save();

        var next = new Play(false, prefs);
        next.Run("wait 4");
        Assert.True(next.Open("menuScreen"));
        // On the second launch neither a run nor the tutorial starts.
        Assert.False(GameManager.gameOnSecond || next.Open("tutorialScreen"));
        File.Delete(prefs);
    }

    [Fact]
    public void J2_ARunFallsFasterEachHundredAndIsSteered()
    {
        var play = new Play(prefs: ("Hiscore", 50));
        play.Run("click GameManager.StartGame", "wait 1", "hold right 0.5");
        // Half a second of holding right during the first second leaves x at 0. Steering shows
        // only in the next step.
        Assert.Equal(0, play.Bar.x);
        // The record line sits at minus the saved Hiscore, so 50 places it at y -50.
        Assert.True(play.Open("recordLine") && play.gm.recordLine.transform.position.y == -50);
        var holes = play.gm.collectiblesHolder.transform.Cast<Transform>().ToList();
        // All 39 holes are active and already below y -5.
        Assert.True(holes.Count == 39 && holes.All(h => h.gameObject.activeSelf && h.position.y < -5));

        play.Run("wait 1", "hold right 0.5");
        float right = play.Bar.x;
        play.Run("key a 0.2");
        // Holding right moves the bar right, and key a then moves it back left of that point.
        Assert.True(right > 0 && play.Bar.x < right);
        Assert.Equal(Mathf.Round(-play.Bar.y) + "", play.gm.hiscoreAmountText.text);

        float lowest = holes.Min(h => h.position.y);
        // Sets the count of holes met so far to 9 before meeting the next hot hole.
        GameManager.holesInteractedWithThisGame = 9;
        Transform passed = holes[0];
        play.Meet("Hot");
        // The met hole is recycled: it becomes the last of 39 siblings (index 38) and drops below
        // the previous lowest hole.
        Assert.True(passed.GetSiblingIndex() == 38 && passed.position.y < lowest);

        // With the holes switched off, the 20-second wait meets none and depth only grows.
        play.gm.collectiblesHolder.SetActive(false);
        string run = play.Run("wait 20");
        Assert.Contains("sound: reachedHiscoreSound", run);
        Assert.Equal(play.gm.hiscoreCrown, play.gm.hiscoreCrownImage.sprite);
        Assert.InRange(play.Bar.y, -200, -100);
        // After 20 seconds the depth lies between 100 and 200, and the speed is expected at 6 +
        // 0.5 within 3 decimals.
        Assert.Equal(6 + 0.5f, GameManager.universalSpeed, 3);
        play.gm.hotObjectHolder.transform.position = new Vector2(0, -299.9f);
        play.Run("wait 0.5");
        // Near depth 300, the third background piece is expected at y -400.
        Assert.Equal(-400, play.gm.backgroundHolder.transform.GetChild(2).position.y);
    }

    [Fact]
    public void J3_HolesEnteredAndPassedGiveWhatTheySay()
    {
        // SavedSteelbar 2 carries one bomb shield (see J10), so the first mine only uses the
        // shield and the second ends the run.
        var play = new Play(prefs: new[] { ("Hiscore", (object)600), ("SavedSteelbar", 2) }).Started();
        play.Meet("Coins");
        Assert.True(Play.Int("Currency") > 0);

        play.Meet("Hot");
        Assert.Equal(3, GameManager.heatFloat);
        // The second hot hole, met with 2.4f, lowers heat from 3 to 2, and the cold hole then
        // lowers it to 1.
        play.Meet("Hot", 2.4f);
        Assert.Equal(2, GameManager.heatFloat);
        play.Meet("Cold");
        Assert.Equal(1, GameManager.heatFloat);

        play.Meet("Mine");
        Assert.True(GameManager.gameOn && play.Open("bombHole"));
        Assert.Equal(0, GameManager.bombShieldAmount);
        play.Meet("Mine");
        Assert.False(GameManager.gameOn);
        Assert.Equal("Mine", GameManager.currentDeathReason);
    }

    [Fact]
    public void J4_TheEndOfARunSavesTheHiscoreAndQueuesItsRewards()
    {
        var play = new Play(prefs: ("Hiscore", 400)).Started();
        // Puts the bar at depth 1020.5, so the new hiscore, truncated, falls in 1020 to 1030.
        play.gm.hotObjectHolder.transform.position = new Vector2(0, -1020.5f);
        play.Meet("Mine");
        Assert.Equal((int)-play.Bar.y, Play.Int("Hiscore"));
        Assert.InRange(Play.Int("Hiscore"), 1020, 1030);
        Assert.Equal(new[] { "Chest", "Chest", "Steelbar", "Steelbar", "SpeedBoost" }, play.gm.rewardIdentifierList);
        // Reaching past 1000, the price shown for the fourth steel bar in J10, marks four steel
        // bars owned, against three at 600.
        Assert.Equal("bbbbaaaa", Play.Saved("steelbarOwnage"));
        Assert.True(play.Open("gameOverScreen") && play.Open("rewardScreen") && play.Open("deathReasonScreen"));
        Assert.Equal("YOU HIT A MINE!", play.gm.deathReasonText.text);
        Assert.Equal(Play.Int("Hiscore") + "", play.Text("mapListHolder/12/0/1/4"));
        // Exactly one of the three monetise offers shows after a run.
        Assert.Single(new[] { "gameOverMonetiseIapAd", "gameOverMonetiseDiamondAd", "gameOverMonetiseChestAd" }.Where(play.Open));

        play.Run("click GameManager.CloseDeathReasonScreen", "wait 1");
        // Closing the death reason shows a tutorial tip about burners before ResetGame returns to
        // the menu.
        Assert.Equal("GET MORE LIVES BY UPGRADING YOUR BURNER", play.gm.tutorialScreenText.text);
        play.Run("click GameManager.CloseTutorialTip", "click GameManager.ResetGame", "wait 1");
        Assert.True(play.Open("menuScreen"));
        Assert.False(play.Open("gameOverScreen"));
    }

    [Fact]
    public void J5_EachRewardIsClaimedInTurnAndTheScreenCloses()
    {
        var play = new Play(prefs: ("Chests", 1));
        play.Run("click GameManager.OpenChest");
        // Pairs each reward identifier with its amount, so Sum adds up the amounts of one kind.
        var rewards = play.gm.rewardIdentifierList.Zip(play.gm.rewardAmountsList).ToList();
        int Sum(string kind) => rewards.Where(r => r.First == kind).Sum(r => r.Second);
        // One ClaimReward per reward, in order. The screen is expected closed after the last one.
        for (int i = 0; i < rewards.Count; i++) play.Run("click GameManager.ClaimReward");
        play.Run("wait 1");
        // Booster1 and Booster2 start at 2 by default; the other totals start at 0.
        Assert.Equal((Sum("Coins"), Sum("Diamonds"), 2 + Sum("Purples"), 2 + Sum("Blues"), Sum("Yellows")),
            (Play.Int("Currency"), Play.Int("SpecialCurrency"), Play.Int("Booster1"), Play.Int("Booster2"), Play.Int("Booster3")));
        Assert.False(play.Open("rewardScreen"));
    }

    [Fact]
    public void J6_AChestGivesThreeToSixRewardsOrOffersChests()
    {
        var play = new Play(prefs: ("Chests", 1));
        play.Run("click GameManager.OpenChest");
        Assert.Equal(0, Play.Int("Chests"));
        Assert.True(play.Open("rewardScreen"));
        // The number of active reward holders (3 to 6) must match the number of queued rewards.
        Assert.InRange(play.gm.rewardHolders.Count(h => h.activeSelf), 3, 6);
        Assert.Equal(play.gm.rewardHolders.Count(h => h.activeSelf), play.gm.rewardIdentifierList.Count);

        var none = new Play();
        // With no chest saved, opening one shows the chest offer instead.
        none.Run("click GameManager.OpenChest");
        Assert.True(none.Open("offerChestScreen"));
    }

    [Fact]
    public void J7_PotionsWorkInARunAndOpenTheStoreOutsideOne()
    {
        var menu = new Play();
        // Outside a run the third potion opens the store at tab 3.
        menu.Run("click GameManager.ClickBooster3");
        Assert.True(menu.Open("storeScreen") && menu.Open("storeTab3content"));

        var play = new Play(prefs: new[] { ("Booster3", (object)1), ("hasPurchasedUnlimitedVisions", 1) }).Started();
        play.Run("click GameManager.ClickBooster1", "click GameManager.ClickBooster2", "click GameManager.ClickBooster3");
        // Booster1 stays at 2 in a run with hasPurchasedUnlimitedVisions set, while Booster2 goes
        // from 2 to 1 and Booster3 from 1 to 0.
        Assert.Equal((2, 1, 0), (Play.Int("Booster1"), Play.Int("Booster2"), Play.Int("Booster3")));
        Assert.Equal(1, play.gm.cameraVisionBoosterAnimator.GetInteger("State"));
        // After the third potion, heat and maximum heat are both 4, with four flames lit.
        Assert.Equal((4, 4), (GameManager.heatFloat, GameManager.currentMaxHeat));
        Assert.Equal(4, play.gm.temperatureFlames.Count(f => f.activeSelf));
        Assert.True(GameManager.booster3activated && play.Open("steelBarStar"));
    }

    [Fact]
    public void J8_TheStoreSellsPotionsForCoinsAndDiamonds()
    {
        var play = new Play(prefs: new[] { ("Currency", (object)100), ("SpecialCurrency", 3) });
        play.Run("click GameManager.OpenCloseStoreScreen", "click GameManager.StoreTab5");
        // The 1.99 shown comes from the prices the host puts in the purchasing catalogue.
        Assert.Equal("1.99", play.gm.iaptabDoubleCoinsPriceText.text);

        play.Run("click GameManager.ClickPurchaseBooster 1");
        Assert.Equal(("PURPLE POTION", "25"), (play.gm.purchaseScreenHeaderText.text, play.gm.purchaseScreenPriceText.text));
        play.Run("click GameManager.ConfirmPurchase", "wait 1");
        // The purple potion costs 25 coins: 100 becomes 75, and Booster1 goes from its default 2
        // to 3.
        Assert.Equal((75, 3), (Play.Int("Currency"), Play.Int("Booster1")));
        Assert.False(play.Open("purchaseScreen"));

        play.Run("click GameManager.ClickPurchaseBooster 3", "click GameManager.ConfirmPurchase", "wait 1");
        // Confirming potion 3 with 75 coins and 3 diamonds changes nothing and keeps the purchase
        // screen open without a diamond offer.
        Assert.Equal((75, 3), (Play.Int("Currency"), Play.Int("Booster1")));
        Assert.True(play.Open("purchaseScreen"));
        Assert.False(play.Open("offerDiamondsScreen"));

        play.Run("click GameManager.ClickPurchaseBooster 9", "click GameManager.ConfirmPurchase");
        // Potion 9 opens the diamond offer instead, and the 3 diamonds stay unspent.
        Assert.True(play.Open("offerDiamondsScreen"));
        Assert.Equal((3, 0), (Play.Int("SpecialCurrency"), Play.Int("Booster3")));
    }

    [Fact]
    public void J9_ABurnerIsBoughtChosenAndGivesTheLivesOfTheNextRun()
    {
        var play = new Play(prefs: ("Currency", 200));
        play.Run("click GameManager.OpenBurnerMasterList", "click GameManager.ClickBurnerButton 1");
        Assert.Equal(("BURNER", "150"), (play.gm.purchaseScreenHeaderText.text, play.gm.purchaseScreenPriceText.text));
        play.Run("click GameManager.ConfirmPurchase", "wait 1");
        // Buying burner 1 for 150 turns its letter to b: baaaa becomes bbaaa, and 200 coins become
        // 50.
        Assert.Equal(("bbaaa", 50), (Play.Saved("burnerOwnage"), Play.Int("Currency")));

        play.Run("scroll burner 0.44", "wait 0.1");
        // Scroll position 0.44 selects burner 0 and 0.22 selects burner 1.
        Assert.Equal(0, Play.Int("SavedBurner"));
        play.Run("scroll burner 0.22", "wait 0.1");
        Assert.Equal(1, Play.Int("SavedBurner"));
        Assert.True(play.gm.burnerHolder.transform.GetChild(1).gameObject.activeSelf);
        play.Started();
        // A run with burner 1 starts at heat 4, against 3 with the default burner.
        Assert.Equal(4, GameManager.heatFloat);
    }

    [Fact]
    public void J10_ReachedSteelBarsAreOwnedAndTheChosenOneShapesTheRun()
    {
        var play = new Play(prefs: ("Hiscore", 600));
        // Hiscore 600 marks three steel bars owned.
        Assert.Equal("bbbaaaaa", Play.Saved("steelbarOwnage"));
        play.Run("click GameManager.OpenSteelbarMasterList", "wait 0.1");
        Assert.Equal("1000", play.Text("steelbarUiHolder/3/2/0/1/0"));
        // 0.2657143 selects steel bar 2 and 0.3985714, 1.5 times as far, steel bar 3. Steel bar 3
        // shows 1000 above the 600 hiscore, so the choice stays at 2.
        play.Run("scroll steelbar 0.2657143", "wait 0.1");
        Assert.Equal(2, Play.Int("SavedSteelbar"));
        // Steel bar 2 sets the bottom collider width and the black trail to 0.6, and the hot trail
        // to 0.5.
        Assert.Equal((0.6f, 0.6f), (play.gm.steelbarBottomCollider.size.x, play.gm.objectTrailBlack.startWidth));
        Assert.Equal(0.5f, play.gm.objectTrailHot.startWidth, 4);
        play.Run("scroll steelbar 0.3985714", "wait 0.1");
        Assert.Equal(2, Play.Int("SavedSteelbar"));
        play.Run("scroll steelbar 0.2657143", "wait 0.1");
        play.Started();
        Assert.Equal(1, GameManager.bombShieldAmount);
        Assert.True(play.gm.bombShields[0].activeSelf);
    }

    [Fact]
    public void J11_TheMapSellsUpgradesPerSection()
    {
        var play = new Play(prefs: new[] { ("Hiscore", (object)2100), ("Currency", 1000), ("SpecialCurrency", 10), ("LanguageNumber", 2) });
        play.Run("click GameManager.OpenCloseStoreScreen", "click GameManager.StoreTab4");
        // Texts come in the language saved as LanguageNumber 2. The map section 24 shows 2100, the
        // hiscore.
        Assert.Equal(("OHUT JÄÄ", "2100"), (play.Text("upgradeMapListHolder/11/0/9"), play.Text("upgradeMapListHolder/24/0/1/4")));
        // With hiscore 2100, map sections up to index 28 are open and 29 is not.
        Assert.True(play.Open("upgradeMapListHolder/28") && !play.Open("upgradeMapListHolder/29"));

        play.Run("select upgradeMapListHolder/1/0/5/6", "click GameManager.PurchaseMapUpgrade 0", "click GameManager.ConfirmPurchase", "wait 1");
        play.Run("select upgradeMapListHolder/3/0/6/6", "click GameManager.PurchaseMapUpgrade 2", "click GameManager.ConfirmPurchase", "wait 1");
        play.Run("select upgradeMapListHolder/3/0/6/3", "click GameManager.PurchaseMapUpgrade 3");
        Assert.False(play.Open("purchaseScreen"));
        // Two coin upgrades cost 10 and 150 (1000 becomes 840) and set letter 2 of the mines and
        // letter 4 of the cold upgrades. The third choice opens no purchase screen.
        Assert.Equal((1000 - 10 - 150, "ab", "aaab"), (Play.Int("Currency"), Saved(2, "mapUpgradesMines"), Saved(4, "mapUpgradesCold")));
        Assert.Equal(play.gm.greenFlag, play.gm.groundFlag.sprite);

        play.Run("select upgradeMapListHolder/2/0/5/3", "click GameManager.PurchaseMapUpgrade 1", "click GameManager.ConfirmPurchase", "wait 1");
        // The speed upgrade costs 2 diamonds (10 becomes 8) and sets letter 3 to c.
        Assert.Equal(("aac", 8), (Saved(3, "mapUpgradesSpeed"), Play.Int("SpecialCurrency")));
        play.Run("click GameManager.PurchaseMapUpgrade 1");
        // Clicking a bought speed upgrade offers state changes; one state is locked, and D and
        // then B rewrite the same letter.
        Assert.True(play.Open("changeUpgradeStateScreen") && play.Open("superSpeedLockedObject"));
        play.Run("click GameManager.ChangeUpgradeStateToF", "click GameManager.ChangeUpgradeStateToD", "wait 1");
        Assert.Equal("aad", Saved(3, "mapUpgradesSpeed"));
        play.Run("click GameManager.PurchaseMapUpgrade 1", "click GameManager.ChangeUpgradeStateToB", "wait 1");
        Assert.Equal("aab", Saved(3, "mapUpgradesSpeed"));
        Assert.False(play.Open("changeUpgradeStateScreen"));

        play.Run("scroll map 0.3");
        Assert.Equal(0.3f, play.gm.storeMapSlider.normalizedValue);
        play.gm.mapSlider.normalizedValue = 0.7f;
        // UpdateScrollrect copies the map slider value into the scroll rect's vertical position.
        play.Run("click GameManager.UpdateScrollrect");
        Assert.Equal(0.7f, play.gm.mapScrollRect.verticalNormalizedPosition);
    }

    /// <summary>
    /// The first length letters of a saved string, one letter per upgrade slot.
    /// </summary>
    static string Saved(int length, string key) => Play.Saved(key).Substring(0, length);

    [Fact]
    public void J12_SettingsShowOneTabAndRestoreReachesTheStore()
    {
        var play = new Play();
        play.Run("click GameManager.OpenCloseSettingsScreen", "click GameManager.SettingsTab3");
        Assert.Equal(new[] { false, false, true, false, false }, new[] { 1, 2, 3, 4, 5 }.Select(i => play.Open("settingsTab" + i + "content")));
        // The restore log names the current platform, Android, as not supported.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", play.Run("click Purchases.ClickRestoreFromSettings"));
        play.Run("click GameManager.OpenCloseSettingsScreen");
        Assert.False(play.Open("settingsScreen"));
    }

    [Fact]
    public void J13_AFinishedVideoGivesDiamondsOrChestsAndASkippedOneNothing()
    {
        var play = new Play(prefs: ("Hiscore", 2500));
        play.Run("click GameManager.OfferDiamondsFromTop", "click GameManager.ShowRewardedVideoForDiamonds", "wait 1");
        // With hiscore 2500 a finished video gives 60 diamonds, against 40 at hiscore 1500 in J15.
        Assert.Equal(60, Play.Int("SpecialCurrency"));
        Assert.False(play.Open("offerDiamondsScreen"));
        play.Run("click GameManager.OfferChestsFromTop", "click GameManager.ShowRewardedVideoForChest", "wait 1");
        // The chest video brings the chest count to 3.
        Assert.Equal(3, Play.Int("Chests"));

        // The next video ends skipped, so the diamonds stay at 60 but the offer still closes.
        Advertisement.nextResult = ShowResult.Skipped;
        play.Run("click GameManager.OfferDiamondsFromTop", "click GameManager.ShowRewardedVideoForDiamonds", "wait 1");
        Assert.Equal(60, Play.Int("SpecialCurrency"));
        Assert.False(play.Open("offerDiamondsScreen"));

        play.Started().Run("click GameManager.OfferDiamondsFromTop");
        // The diamond offer does not open during a run.
        Assert.False(play.Open("offerDiamondsScreen"));
    }

    [Fact]
    public void J14_PurchasesAreRefusedUnlessPaid()
    {
        var play = new Play();
        play.Run("click GameManager.ClickPurchaseDoubleCoins");
        Assert.Equal("1.99", play.gm.purchaseScreenIapPriceText.text);
        // Without MarkPaid the store stub declines the payment, and no purchase flag is saved.
        Assert.Contains("PaymentDeclined", play.Run("click Purchases.PurchaseItem", "wait 1"));
        Assert.Equal(0, Play.Int("hasPurchasedDoubleCoins"));
        Assert.False(play.Open("doubleCoinsIndicator"));

        // MarkPaid lets only the next purchase of this id through, so each paid purchase below
        // marks its own id.
        UnityPurchasing.MarkPaid(Purchases.doubleCoinsPurchaseString);
        play.Run("click Purchases.PurchaseItem", "wait 1");
        Assert.Equal(1, Play.Int("hasPurchasedDoubleCoins"));
        Assert.True(GameManager.doubleCoinsActivated && play.Open("doubleCoinsIndicator"));
        Assert.False(play.Open("purchaseScreen"));

        play.Run("click GameManager.OpenCloseStoreScreen", "click GameManager.ClickPurchaseUnlimitedWealth");
        UnityPurchasing.MarkPaid(Purchases.unlimitedWealthPurchaseString);
        play.Run("click Purchases.PurchaseItem", "click GameManager.StoreTab3", "wait 1");
        Assert.True(play.Open("wealthTabIapCheckmark") && play.gm.booster3infinities[0].activeSelf);
        // Unlimited wealth shows the first infinity mark on tab 3 in place of the potion count
        // text.
        Assert.False(play.gm.booster3texts[0].gameObject.activeSelf);
    }

    [Fact]
    public void J15_SoundsPlayAndCountersCountToTheNewTotal()
    {
        var play = new Play();
        string run = play.Run("click GameManager.StartGame", "wait 3");
        Assert.Contains("sound: swooshSound", run);
        Assert.Contains("sound: burnSound1", run);
        // During a run, wind volume sits below 1 and ambient volume above 0.
        Assert.True(SoundManager.instance.windAudioSource.volume < 1 && SoundManager.instance.ambientAudioSource.volume > 0);

        var menu = new Play(prefs: ("Hiscore", 1500));
        string counting = menu.Run("click GameManager.ShowRewardedVideoForDiamonds", "wait 0.35");
        Assert.True(menu.gm.addDiamondsItems.Any(i => i.activeSelf));
        // After 0.35 seconds the counter is still on its way to 40, and two more seconds bring it
        // there.
        Assert.NotEqual("40", menu.gm.specialCurrencyAmountText.text);
        counting += menu.Run("wait 2");
        Assert.Equal("40", menu.gm.specialCurrencyAmountText.text);
        Assert.Contains("sound: diamondCollectSound", counting);
    }
}
