/*
 * Checks the edge rules under those flows: shop refusals and already-priced items, respawn after
 * crystals, which taps count as jumps, when the interstitial shows, and how the finish panel
 * reports the record.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ShopWithTooLittleCashOrAnOwnedItem()
    {
        Boot("Cashs=20");
        // 20 is below ship 1's price of 50, so nomoney plays and cash and Shipnum stay.
        Assert.Contains("sound: nomoney", Run("Shop", "ShipUp", "ChooseShip"));
        Assert.Equal((20, 0), (Pref("Cashs"), Pref("Shipnum")));
        // ShopCash is blank right after a refusal and returns after a second.
        Assert.Equal("", Text("ShopCash"));
        Run("wait 1");
        Assert.Equal("cash: 20  /  0", Text("ShopCash"));

        // The second Boot starts over, with both ship prices already stored.
        Boot("Cashs=0", "pusk=5", "priceSh0=2", "priceSh1=1");
        Run("Shop", "ShipUp");
        Assert.Equal("choose", Text("ShipLabel"));
        // With priceSh1 stored, ship 1 is chosen for free with a beep; priceSh0 drops to 1 and the
        // chosen ship's button is disabled.
        Assert.Contains("sound: beep", Run("ChooseShip"));
        Assert.Equal((0, 1, 1), (Pref("Cashs"), Pref("Shipnum"), Pref("priceSh0")));
        Assert.Equal("already\nchosen", Text("ShipLabel"));
        Assert.False(Get<Button>("ShipButton").interactable);
    }

    [Fact]
    public void RespawnCountsThisRunsEarnings()
    {
        Boot("Cashs=5");
        Run("PlayGame");
        // Five crystals bring saved cash from 5 to 10 by the crash, and the respawn then succeeds
        // with Cash showing 0.
        for (int i = 0; i < 5; i++) Touch(false);
        Run("wait 2.2");
        Assert.Equal(10, Pref("Cashs"));
        Assert.Contains("sound: res", Run("Respawn"));
        Assert.Equal("0", Text("Cash"));
    }

    [Fact]
    public void TouchesLowOnTheScreenCountOnlyOnTheLeft()
    {
        Boot();
        Run("PlayGame");
        // Low taps at y 50 jump at x 300 but not at x 600; at y 91 x 600 jumps; paused, no tap
        // jumps.
        Assert.Contains("sound: jump", Run("tap 300 50"));
        Assert.DoesNotContain("sound: jump", Run("tap 600 50"));
        Assert.Contains("sound: jump", Run("tap 600 91"));
        Run("Pause");
        Assert.DoesNotContain("sound: jump", Run("tap 300 300"));
    }

    [Fact]
    public void InterstitialAfterThreeFinishesWithoutOne()
    {
        Boot("Pokaz=2");
        Assert.DoesNotContain("ad:", Run("PlayGame", "wait 2.2"));
        // The finish takes Pokaz from 2 to 3 without an ad; the next finish shows one and resets
        // it to 0.
        Assert.Equal(3, Pref("Pokaz"));
        Assert.Contains("ad: interstitial shown", Run("Restart", "wait 2.2"));
        Assert.Equal(0, Pref("Pokaz"));
    }

    [Fact]
    public void FinishShowsTheGapToTheRecordOrANewRecord()
    {
        Boot("hScore=9");
        Run("PlayGame", "wait 2.2");
        var distance = int.Parse(Text("FinishInfo").Split('\n')[0]);
        // The same seed gives the same distance both times: under hScore 9 the gap is shown, over
        // hScore 2 new record is shown and saved.
        Assert.Equal($"{distance}\n{9 - distance}\n0\n0", Text("FinishInfo"));
        Assert.Equal(9, Pref("hScore"));

        Boot("hScore=2");
        Run("PlayGame", "wait 2.2");
        Assert.Equal($"{distance}\nnew record\n0\n0", Text("FinishInfo"));
        Assert.Equal(distance, Pref("hScore"));
    }
}
