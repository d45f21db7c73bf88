/*
 * Drives the menu scene through the Play helpers. Start gets the saved preferences as JSON, Do
 * runs commands such as click, wait, show, pause and resume, and MainScripts reaches the running
 * managers. The tests check the top bar values, energy bought with diamonds or earned from videos,
 * the refill clock kept in PrevDatee, ads while AdNetwork.FailLoads is switched on and off, scene
 * changes through Loading, and links opened via Application.OpenURL. Console output is captured
 * where a result is only printed.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Formats a time some minutes in the past in the current culture, the same form DateTime.Parse
    /// reads back in the PrevDatee checks.
    /// </summary>
    static string Ago(int minutes) => DateTime.Now.AddMinutes(-minutes).ToString();

    static int Energy => MainScripts<EnergyManager>().Energy;

    [Fact]
    public void TopBarShowsSavedValuesAndMirrorsChanges()
    {
        Start("{\"UserCoin\":750,\"UserDiamond\":20}");
        Assert.Contains("Text Coins: 750\nText Diamonds: 20\nSlider Energy: 5 (0..5)", Do("show"));
        Do("click Test");
        MainScripts<CoinManager>().Coin = 900;
        MainScripts<DiamondManager>().Diamond = 7;
        Assert.Contains("Text Coins: 900\nText Diamonds: 7\nSlider Energy: 4 (0..5)", Do("show"));
    }

    [Fact]
    public void EnergyPopupBuysRefillWithFifteenDiamondsElseOpensStore()
    {
        Start("{\"UserDiamond\":20}");
        Assert.DoesNotContain("EnergyPopup", Do("click AddEnergy", "show"));
        Do("click Test", "click AddEnergy", "click BuyEnergy");
        // Test spent one point, so energy is 4 and diamonds are 20; the refill costs 15, giving
        // energy 5 and diamonds 5.
        Assert.Equal((5, 5), (Energy, MainScripts<DiamondManager>().Diamond));
        Assert.DoesNotContain("EnergyPopup", Do("show"));
        // With 5 diamonds the refill is out of reach, so energy stays at the 4 left after Test and
        // the store popup opens instead.
        Do("click Test", "click AddEnergy", "click BuyEnergy");
        Assert.Equal((4, 5), (Energy, MainScripts<DiamondManager>().Diamond));
        Assert.Contains("StorePopupTitle", Do("show"));
        // Two more Test clicks bring energy to 2; the first WatchVideo leaves it there and the
        // second adds 3, reaching 5.
        Do("click Test", "click Test", "click AddEnergy", "click WatchVideo");
        Assert.Equal(2, Energy);
        Do("click WatchVideo");
        Assert.Equal(5, Energy);
    }

    [Fact]
    public void RewardedVideoGivesThreeEnergyOncePerShowAlsoWhenItHadToLoad()
    {
        Start("{\"UserEnergy\":0}");
        Do("click Video");
        Assert.Equal(3, Energy);
        AdNetwork.FailLoads = true;
        // A failing reload after the video must not grant the reward again, so energy stays at 3.
        Do("wait 4");
        Assert.Equal(3, Energy);
        AdNetwork.FailLoads = false;
        MainScripts<EnergyManager>().Energy = 0;
        Do("click Video");
        Assert.Equal(3, Energy);
        Assert.DoesNotContain("VideoAlertPopup", Do("show"));
        MainScripts<EnergyManager>().Energy = 0;
        // After 31 seconds another Video click still gives exactly 3 from 0.
        Do("wait 31", "click Video");
        Assert.Equal(3, Energy);
    }

    [Fact]
    public void FailedVideoLoadShowsTheAlert()
    {
        Start();
        AdNetwork.FailLoads = true;
        Do("wait 11");
        Assert.DoesNotContain("VideoAlertPopup", Do("show"));
        Assert.Contains("Text VideoAlertPopupTitle: No video", Do("click Video", "wait 0", "show"));
        Assert.DoesNotContain("VideoAlertPopup", Do("click Close", "show"));
    }

    [Fact]
    public void EnergyRefillsFromTheSavedTimeAndCountsDown()
    {
        // Refill is one point per ten minutes: 25 minutes from 2 grant 2 points, giving 4, and 5
        // minutes carry toward the next.
        Start($"{{\"UserEnergy\":2,\"PrevDatee\":\"{Ago(25)}\"}}");
        Assert.Equal(4, Energy);
        // Ten minutes less the 5 already elapsed leaves about 5:00; three seconds later the timer
        // reads 4:56 or 4:57.
        Assert.Matches("Text EnergyTimer: (5:00|4:59)", Do("wait 1", "show"));
        Assert.Matches("Text EnergyTimer: 4:5[67]", Do("wait 3", "show"));
        // 298 more seconds pass the remaining 5 minutes, so the last point lands and the timer is
        // hidden at full energy.
        Do("wait 298");
        Assert.Equal(5, Energy);
        Assert.DoesNotContain("EnergyTimer", Do("show"));
    }

    [Fact]
    public void RefillOnStartAndResumeGrantsWholeIntervalsKeepsTheRestAndClamps()
    {
        Start($"{{\"UserEnergy\":1,\"PrevDatee\":\"{Ago(25)}\"}}");
        Assert.Equal(3, Energy);
        // PrevDatee moves forward only by the 20 granted minutes, so the 5 leftover minutes are
        // kept and it now lies about 5 minutes back.
        double left = (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("PrevDatee"))).TotalMinutes;
        Assert.InRange(left, 4.9, 5.1);
        PlayerPrefs.SetString("PrevDatee", Ago(19));
        Do("pause", "resume");
        // 19 minutes hold one whole interval: energy 3 becomes 4.
        Assert.Equal(4, Energy);
        PlayerPrefs.SetString("PrevDatee", Ago(45));
        Do("pause", "resume");
        // 45 minutes hold four intervals, but energy is clamped at 5.
        Assert.Equal(5, Energy);
        // An hour later at full energy, a game spends a point and gets none back.
        if (DateTime.TryParse(PlayerPrefs.GetString("PrevDatee"), out DateTime saved))
            PlayerPrefs.SetString("PrevDatee", saved.AddHours(-1).ToString());
        MainScripts<EnergyManager>().PlayGame();
        Assert.Equal(4, Energy);
    }

    [Fact]
    public void WeaponsLeadsThroughLoadingToWeaponAndMissionScreens()
    {
        Start();
        Assert.DoesNotContain("Button Home", Do("show"));
        Do("click Weapons", "wait 0.6");
        // 0.6 seconds in, the Loading scene is active; two more seconds reach WeaponScreen.
        Assert.Equal("Loading", Scene);
        Do("wait 2");
        Assert.Equal("WeaponScreen", Scene);
        Assert.Contains("Button Home", Do("show"));
        Do("click Missions", "wait 2");
        Assert.Equal("MissionScreen", Scene);
    }

    static StringWriter Capture()
    {
        // Replaces the console output for the whole process, so lines printed by Debug.Log and
        // Application.OpenURL can be read back.
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void InterstitialShowsAndRetriesAFailedLoad()
    {
        var output = Capture();
        Start();
        AdNetwork.FailLoads = true;
        Do("click Interstitial", "click Interstitial");
        AdNetwork.FailLoads = false;
        Do("wait 6", "click Interstitial");
        // Split gives one piece more than there are matches, so Length - 1 counts the shown lines:
        // two over the three clicks.
        Assert.Equal(2, output.ToString().Split("Interstitial ad shown").Length - 1);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        var output = Capture();
        Start();
        Do("click Facebook", "click Twitter", "click MoreGames");
        Assert.Contains("OpenURL https://social.example/game-page\nOpenURL https://microblog.example/game-page\nOpenURL https://apps.example/developer/studio-page", output.ToString());
    }
}
