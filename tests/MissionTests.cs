/*
 * Drives the mission screen through the host's text commands and checks what it shows: the city
 * map slide, stepping between missions and groups, the start rules and energy cost, the damage
 * hint, the loading bar, language and weapon stat sums. Each test boots the game with a JSON
 * preferences string, then sends click, wait and show commands whose joined output is matched line
 * by line. Assertions also read the active scene and components on the MainScripts object, both of
 * which carry over from one command to the next.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : Play
{
    /// <summary>
    /// Boots with the given preferences and goes Weapons then Missions, waiting after each click so
    /// the scene change completes before the screen is dumped with show.
    /// </summary>
    string Missions(string prefs = "{}")
    {
        Start(prefs);
        Do("click Weapons", "wait 2", "click Missions", "wait 1");
        return Do("show");
    }

    [Fact]
    public void WeaponsThenMissionsShowsTheFirstMissionOfTheFirstCity()
    {
        string screen = Missions();
        Assert.Equal("MissionScreen", Scene);
        Assert.Contains("Text City: Harbor\n", screen);
        // The number counts the mission within its group, so the first of three reads 1/3.
        Assert.Contains("Text MissionName: The Smuggler\nText MissionNumber: 1/3\nText Description: A smuggler is unloading crates at the docks.\nText EnergyCost: 1\nText Reward: 100\n", screen);
        // Harbor is the first city, so there is no previous one to move to.
        Assert.Contains("Button PreviousCity [] (can't press)", screen);
        Assert.DoesNotContain("Completed", screen);
    }

    [Fact]
    public void NextCitySlidesItsMapInAndRemovesTheOldOne()
    {
        Missions();
        // Taken before the click so the map children can be counted while the slide is still
        // running.
        Transform layer = Host.Find<Transform>("MapLayer");
        string screen = Do("click NextCity", "show");
        Assert.Equal(2, layer.childCount);
        float x = layer.GetChild(1).localPosition.x;
        // Mid-slide, the new map is between rest and 993 units out, and the old map sits exactly
        // 990 units to its left, so both move as a pair.
        Assert.InRange(x, 1, 993);
        Assert.Equal(x - 990, layer.GetChild(0).localPosition.x, 3);
        Assert.Contains("Text City: Capital\nButton NextCity [] (can't press)", screen);
        Assert.DoesNotContain("MissionName", screen);
        Do("wait 2");
        // Once the slide ends the old map is destroyed and the new clone rests at the origin.
        Assert.Equal(1, layer.childCount);
        Assert.Equal(("Capital(Clone)", Vector3.zero), (layer.GetChild(0).gameObject.name, layer.GetChild(0).localPosition));
        Assert.Contains("Text Soon: Coming Soon", Do("show"));
        // Going back re-enables NextCity and restores Harbor's first mission.
        Assert.Contains("Text City: Harbor\nButton NextCity []\nText MissionName: The Smuggler", Do("click PreviousCity", "show"));
    }

    [Fact]
    public void NextAndPreviousMissionUpdateTextsAndButtons()
    {
        Missions();
        // Two steps from 1/3 reach the last mission, where NextMission can no longer be pressed.
        string screen = Do("click NextMission", "click NextMission", "show");
        Assert.Contains("Text MissionName: The Boss\nText MissionNumber: 3/3", screen);
        Assert.Contains("Button PreviousMission []\nButton NextMission [] (can't press)", screen);
        screen = Do("click PreviousMission", "show");
        Assert.Contains("Text MissionName: The Courier\nText MissionNumber: 2/3", screen);
        Assert.Contains("Button PreviousMission []\nButton NextMission []\n", screen);
        // Choosing another group resets to that group's first mission.
        Assert.Contains("Text MissionName: The Guard\nText MissionNumber: 1/2", Do("click Group2", "show"));
    }

    [Fact]
    public void StartIsRefusedUntilThePreviousMissionIsCompleted()
    {
        Missions();
        // The second mission stays locked while MISSION_0_0_0 is unset, and the refused click
        // leaves the default energy of 5 untouched.
        Assert.Contains("Button Start [Start] (can't press)", Do("click NextMission", "show"));
        Assert.Equal("Button Start can't be pressed\n", Do("click Start"));
        Assert.Equal(5, MainScripts<EnergyManager>().Energy);
        // A value of 1 under MISSION_0_0_0 marks the first mission done, and the screen then opens
        // on the next mission, now startable.
        string screen = Missions("{\"MISSION_0_0_0\":1}");
        Assert.Contains("Text MissionName: The Courier", screen);
        Assert.Contains("Button Start [Start]\n", screen);
        screen = Do("click PreviousMission", "show");
        // Once completed, the Smuggler offers 50 instead of 100, and that shown reward is also
        // stored under REWARD.
        Assert.Contains("Text Reward: 50\nText Completed: Completed", screen);
        Assert.Equal(50, PlayerPrefs.GetInt("REWARD"));
    }

    [Fact]
    public void StartSpendsEnergyAndLoadsThePlaySceneThroughTheLoadingScreen()
    {
        Missions();
        Do("click Start");
        // Starting costs the mission's energy cost of 1, so 5 becomes 4 while the Loading scene
        // runs.
        Assert.Equal(("Loading", 4), (Scene, MainScripts<EnergyManager>().Energy));
        Do("wait 1");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void StartWithoutEnergyOpensTheEnergyPopup()
    {
        // With zero energy, Start opens the energy popup and neither the scene nor the energy
        // changes.
        Missions("{\"UserEnergy\":0}");
        Assert.Contains("EnergyPopupTitle", Do("click Start", "show"));
        Assert.Equal(("MissionScreen", 0), (Scene, MainScripts<EnergyManager>().Energy));
    }

    [Fact]
    public void DamageHintShowsAboveTheWeaponsDamageAndLeadsToTheArsenal()
    {
        // With the default weapon, only the third mission of the group shows the hint.
        Assert.DoesNotContain("DamageHint", Missions());
        Assert.DoesNotContain("DamageHint", Do("click NextMission", "show"));
        Assert.Contains("Button DamageHint", Do("click NextMission", "show"));
        Assert.Contains("Text DamageAlertPopupTitle: Your weapon may be too weak", Do("click DamageHint", "show"));
        Do("click GoToArsenal");
        Assert.Equal("WeaponScreen", Scene);
    }

    [Fact]
    public void LoadingScreenFillsTheBarToOneBeforeTheSceneChanges()
    {
        Start();
        Do("click Weapons");
        // Steps frame by frame into Loading, then one more frame so the bar and fade exist before
        // sampling.
        StepUntil("Loading");
        Do("wait 0");
        Image bar = Host.Find<Image>("ProgressBar"), fade = Host.Find<Image>("FadeOverlay");
        var fills = new List<float>();
        var alphas = new List<float>();
        // Records the bar fill and fade alpha on every frame until the scene changes.
        while (Scene == "Loading")
        {
            fills.Add(bar.fillAmount);
            alphas.Add(fade.color.a);
            Do("wait 0");
        }
        Assert.Equal("WeaponScreen", Scene);
        // Comparing the list with its sorted copy checks that the fill never decreases.
        Assert.Equal(fills.OrderBy(f => f), fills);
        Assert.Equal((0f, 1f), (fills[0], fills.Last()));
        Assert.Contains(fills, f => f > 0 && f < 1);
        // The fade reaches full opacity on the last Loading frame.
        Assert.Equal((0f, 1f), (alphas.Min(), alphas.Last()));
    }

    [Fact]
    public void MissionTextsFollowTheChosenLanguage()
    {
        Start();
        // Language index 1 is chosen before navigating, so the mission texts load in Turkish.
        Do("click Settings", "select Language 1", "click Close", "click Weapons", "wait 2", "click Missions", "wait 1");
        Assert.Contains("Text MissionName: Kaçakçı\nText MissionNumber: 1/3\nText Description: Bir kaçakçı", Do("show"));
    }

    [Fact]
    public void WeaponStatsAddTheTiersUpToTheBoughtLevel()
    {
        // Stats add every upgrade tier up to the bought level: Muzzle is at level 1, so only tier
        // 1 counts, giving 10+3=13, 20+4=24, 30+5=35, 2+1=3, 5+2=7 and 2-0.5=1.5, while tier 2's
        // large values are ignored.
        var weapon = new Weapon
        {
            BaseDamage = 10, BaseRange = 20, BaseStability = 30, BaseMaxZoom = 2, BaseClipSize = 5, BaseReloadTime = 2,
            UpgradeLevels = new Dictionary<Enums.Upgrade, int> { [Enums.Upgrade.Muzzle] = 1 },
            WeaponUpgrades = new Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>>
            {
                [Enums.Upgrade.Muzzle] = new Dictionary<int, WeaponUpgrade>
                {
                    [1] = new WeaponUpgrade { Damage = 3, Range = 4, Stability = 5, MaxZoom = 1, ClipSize = 2, ReloadTime = -0.5f },
                    [2] = new WeaponUpgrade { Damage = 100, Range = 100, Stability = 100, MaxZoom = 100, ClipSize = 100, ReloadTime = 100 },
                },
            },
        };
        Assert.Equal((13, 24, 35, 3, 7, 1.5f), (weapon.Damage, weapon.Range, weapon.Stability, weapon.MaxZoom, weapon.ClipSize, weapon.ReloadTime));
    }
}
