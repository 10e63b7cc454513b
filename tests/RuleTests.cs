/*
 * Each test builds a fresh Play launch, drives it with typed commands or direct calls into
 * GameManager and HoleScript, and then checks saved prefs, screens and hole state. Tests share
 * static game state such as GameManager.heatFloat and the tutorial flags, so they rely on the
 * assembly-wide setting in Play.cs that turns off parallel runs. The Reset helper places the first
 * collectible hole and resets it directly, so hole rules can be checked without a run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, related cases grouped.
public class RuleTests
{
    [Fact]
    public void SaveStringsArePaddedToTheirListAndOnlySpeedIsLowered()
    {
        // A two-letter save is given before start; it is expected to come back padded with "a" to
        // five letters and raise no exception.
        var play = new Play(prefs: ("burnerOwnage", "ba"));
        Assert.Null(Host.LastException);
        Assert.Equal("baaaa", Play.Saved("burnerOwnage"));
        Assert.Equal((0, 1, 5), (DataManager.instance.IntFromAlphabet("a"), DataManager.instance.IntFromAlphabet("b"), DataManager.instance.IntFromAlphabet("f")));

        // Each write targets index 3: Cold keeps "b" after a later "a", while Speed drops from "e"
        // to "b".
        play.gm.WriteSaveString(false, "b", 3, "mapUpgradesCold");
        play.gm.WriteSaveString(false, "a", 3, "mapUpgradesCold");
        play.gm.WriteSaveString(false, "e", 3, "mapUpgradesSpeed");
        play.gm.WriteSaveString(false, "b", 3, "mapUpgradesSpeed");
        Assert.Equal(("aaab", "aaab"), (Play.Saved("mapUpgradesCold").Substring(0, 4), Play.Saved("mapUpgradesSpeed").Substring(0, 4)));
    }

    [Fact]
    public void RewardsAreQueuedForEachThresholdBetweenTheOldAndTheNewHiscore()
    {
        var play = new Play(prefs: ("Hiscore", 480)).Started();
        // Putting the bar at depth 5010.5 with zero heat ends the run one wait later, and the old
        // hiscore of 480 sets which thresholds queue rewards.
        play.gm.hotObjectHolder.transform.position = new Vector2(0, -5010.5f);
        GameManager.heatFloat = 0;
        play.Run("wait 1");
        Assert.Equal(Enumerable.Repeat("Chest", 10).Concat(Enumerable.Repeat("Steelbar", 6))
            .Concat(new[] { "ColdUpgrade", "HotUpgrade", "SpeedBoost", "SuperSlowBoost", "SuperSpeedBoost" }), play.gm.rewardIdentifierList);
        // Negative extra-info entries are skipped here; only the six non-negative values are
        // checked, in order.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, play.gm.rewardExtraInfoList.Where(i => i >= 0));
        Assert.Equal("bbbbbbbb", Play.Saved("steelbarOwnage"));

        // The loop runs over a copy, so claims that change the live list do not break the
        // enumeration, and there is one click per queued reward.
        foreach (string reward in play.gm.rewardIdentifierList.ToList()) play.Run("click GameManager.ClaimReward");
        play.Run("click GameManager.ResetGame", "click GameManager.StartGame", "wait 2.5");
        // A second run ending shallower than 5010 queues nothing, and the stored hiscore keeps the
        // whole-number depth 5010.
        play.gm.hotObjectHolder.transform.position = new Vector2(0, -3000.5f);
        GameManager.heatFloat = 0;
        play.Run("wait 1");
        Assert.Empty(play.gm.rewardIdentifierList);
        Assert.Equal(5010, Play.Int("Hiscore"));
        Assert.False(play.Open("rewardScreen"));
    }

    [Fact]
    public void ARunWithNoSteeringEndsByItselfInTheGameOverScreen()
    {
        var play = new Play().Started();
        // Sixty seconds with no input must bring heat to zero or below and open the game-over
        // screen.
        play.Run("wait 60");
        Assert.True(play.Open("gameOverScreen") && GameManager.heatFloat <= 0);
        Assert.Null(Host.LastException);
    }

    [Fact]
    public void ALostFlameIsHiddenSoARedPotionShowsItAndTheRunStillEnds()
    {
        var play = new Play().Started();
        // A Cold hole met head-on hides flame 2, and booster 2 brings it back with animator State
        // 0.
        play.Meet("Cold");
        Assert.False(play.gm.temperatureFlames[2].activeSelf);
        play.Run("click GameManager.ClickBooster2");
        Assert.True(play.gm.temperatureFlames[2].activeSelf);
        Assert.Equal(0, play.gm.temperatureFlames[2].GetComponent<Animator>().GetInteger("State"));

        // Three Hot holes 2.4 to the side of the bar are missed, which ends the run with the
        // hot-pocket death reason.
        play.Meet("Hot", 2.4f);
        play.Meet("Hot", 2.4f);
        play.Meet("Hot", 2.4f);
        Assert.Null(Host.LastException);
        Assert.Equal("YOU MISSED A HOT WATER POCKET!", play.gm.deathReasonText.text);
        Assert.NotEqual(0, play.gm.temperatureFlames[0].GetComponent<RectTransform>().anchoredPosition.x);

        play.Run("click GameManager.ResetGame");
        // After reset, flame i sits at x = -40·i, so flame 9 is at -360.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => -40f * i), play.gm.temperatureFlames.Select(f => f.GetComponent<RectTransform>().anchoredPosition.x));
    }

    [Fact]
    public void MapUpgradesShortOfMoneyOfferDiamondsOrDoNothing()
    {
        // A hiscore of 4100 is the only setup, so the tab-4 map upgrades are reached without any
        // purchases.
        var play = new Play(prefs: ("Hiscore", 4100));
        play.Run("click GameManager.OpenCloseStoreScreen", "click GameManager.StoreTab4");
        // The first item is confirmed at button 2; the purchase screen stays open and no diamond
        // offer appears.
        play.Run("select upgradeMapListHolder/3/0/6/6", "click GameManager.PurchaseMapUpgrade 2", "click GameManager.ConfirmPurchase");
        Assert.False(play.Open("offerDiamondsScreen"));
        Assert.True(play.Open("purchaseScreen"));
        play.Run("select upgradeMapListHolder/3/0/6/3", "click GameManager.PurchaseMapUpgrade 3");
        Assert.Equal("6", play.gm.purchaseScreenPriceText.text);
        // Confirming the price-6 item opens the diamond offer, and mapUpgradesHot stays at sixty
        // "a" letters.
        play.Run("click GameManager.ConfirmPurchase");
        Assert.True(play.Open("offerDiamondsScreen"));
        Assert.Equal(new string('a', 60), Play.Saved("mapUpgradesHot"));
    }

    // A hole at depth y, reset as SpawnCollectibles resets it: its ability and water tag.
    static (int, string) Reset(Play play, float y, string kind, bool firstOfLayer = false, int milestone = 0)
    {
        Transform hole = play.gm.collectiblesHolder.transform.GetChild(0);
        hole.position = new Vector2(0, y);
        hole.GetComponent<HoleScript>().ResetHole(milestone, firstOfLayer, kind);
        // The ability is the sibling index of the last active ability child, and the tag is read
        // from the hole's first child.
        return (Play.ActiveAbility(hole), hole.GetChild(0).gameObject.tag);
    }

    [Fact]
    public void HolesFollowTheirRollBandsAndTutorialOverrides()
    {
        var play = new Play();
        // At depth 150, Hot, Cold and Mine map to abilities 1, 2 and 3, each with its own water
        // tag.
        Assert.Equal((1, "HotWater"), Reset(play, -150, "Hot"));
        Assert.Equal((2, "RockWater"), Reset(play, -150, "Cold"));
        Assert.Equal((3, "BombWater"), Reset(play, -150, "Mine"));
        Assert.Equal(0.8f, play.gm.collectiblesHolder.transform.GetChild(0).GetComponent<HoleScript>().circleCol.radius);
        Assert.Contains(Reset(play, -150, "Coins").Item1, new[] { 4, 5, 6, 7, 8, 14 });

        // Mines upgrade level "b" at index 2 keeps ability 3 out of depth 150 across seeds 0 to
        // 19, yet depth 50 still gives it.
        play.gm.WriteSaveString(false, "b", 2, "mapUpgradesMines");
        for (int seed = 0; seed < 20; seed++)
        {
            play.Run("seed " + seed);
            Assert.NotEqual(3, Reset(play, -150, "Mine").Item1);
        }
        Assert.Equal(3, Reset(play, -50, "Mine").Item1);

        // With the tutorial flag cleared, Coins at depth 50 gives ability 5, booster 3 turns it
        // into 6, and ResetGame brings back 5.
        GameManager.hasCompletedTutorial = false;
        Assert.Equal(5, Reset(play, -50, "Coins").Item1);
        GameManager.booster3activated = true;
        Assert.Equal(6, Reset(play, -50, "Coins").Item1);
        play.Run("click GameManager.ResetGame");
        Assert.Equal(5, Reset(play, -50, "Coins").Item1);
    }

    [Fact]
    public void BonusLayersMilestonesAndFirstHolesOverrideTheRoll()
    {
        var play = new Play();
        // Bonus layer 1 turns a Cold hole at depth 150 into a coin-type ability, while depth 250
        // stays Cold.
        GameManager.bonusLayer = 1;
        Assert.Contains(Reset(play, -150, "Cold").Item1, new[] { 4, 5, 6, 7, 8, 14 });
        Assert.Equal(2, Reset(play, -250, "Cold").Item1);

        // A milestone of 500 gives ability 9 and shows the chest, while a milestone of 200 hides
        // it.
        Assert.Equal(9, Reset(play, -500, "Empty", milestone: 500).Item1);
        Assert.True(play.gm.collectiblesHolder.transform.GetChild(0).GetComponent<HoleScript>().milestoneChestRenderer.gameObject.activeSelf);
        Reset(play, -200, "Empty", milestone: 200);
        Assert.False(play.gm.collectiblesHolder.transform.GetChild(0).GetComponent<HoleScript>().milestoneChestRenderer.gameObject.activeSelf);

        // The first hole of a layer is Hot whatever kind is asked for, until Speed upgrade states
        // c to f give abilities 10 to 13.
        Assert.Equal((1, "HotWater"), Reset(play, -250, "Mine", firstOfLayer: true));
        foreach (var (state, ability) in new[] { ("c", 10), ("d", 11), ("e", 12), ("f", 13) })
        {
            play.gm.WriteSaveString(false, state, 3, "mapUpgradesSpeed");
            Assert.Equal(ability, Reset(play, -250, "Mine", firstOfLayer: true).Item1);
        }
    }
}
