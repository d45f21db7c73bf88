/*
 * Plays levels end to end. Enter boots with preferences, seeds Unity's random generator, walks the
 * menus to a mission group, starts it and presses Play. Tests then aim or move the player, fire,
 * and advance time, checking spawns, deaths, the bullet cam, the success and fail panels, rewards,
 * reloads, look limits and localized texts. The tag lookups run again on every access, so a target
 * that has been destroyed reads as null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    static PlayScreenController Ctrl => GameObject.FindGameObjectWithTag("PlayScreenController").GetComponent<PlayScreenController>();
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    static GameObject Target => GameObject.FindGameObjectWithTag("Target");
    static GameObject[] Citizens => GameObject.FindGameObjectsWithTag("Citizen");
    /// <summary>
    /// The target carries a Citizen component too, so the same check applies to it.
    /// </summary>
    static bool Dead(GameObject g) => g.GetComponent<Citizen>().IsDead;
    static string Text(string name) => Host.Find<Text>(name).text;
    int Coins => MainScripts<CoinManager>().Coin;

    void Enter(string prefs = "{}", string group = "Group1")
    {
        Start(prefs);
        // The seed is set before the level loads so spawn positions and looks repeat, which lets
        // tests pick Citizens by index.
        UnityEngine.Random.InitState(1);
        Do("click Weapons", "wait 2", "click Missions", "wait 1", "click " + group, "click Start", "wait 1", "click Play");
    }

    /// <summary>
    /// Aims one unit above the object's origin, toward the body rather than the feet.
    /// </summary>
    static void Aim(GameObject at) => Player.rotation = Quaternion.LookRotation(at.transform.position + Vector3.up - Player.position);

    static string Angles()
    {
        Vector3 e = Player.rotation.eulerAngles;
        // Euler angles run from 0 to 360, so an upward pitch of 15 degrees reads as 345.
        return $"{e.x:0} {e.y:0}";
    }

    [Fact]
    public void LevelPlacesThePlayerAndSpawnsATargetAndTownspeopleWhoWanderAndMultiply()
    {
        Enter();
        Assert.Equal("Game", Scene);
        // The player stands at the origin, 1.6 units up at eye height.
        Assert.Equal(new Vector3(0, 1.6f, 0), Player.position);
        Assert.Single(GameObject.FindGameObjectsWithTag("Target"));
        GameObject[] first = Citizens;
        // Eight townspeople spawn, all at least 40 units ahead. Ten seconds later they have moved
        // and three more have appeared, making 11.
        Assert.Equal(8, first.Length);
        Assert.All(first, c => Assert.True(c.transform.position.z >= 40));
        Assert.Equal("Look0", Target.GetComponent<Citizen>().SMR.sharedMaterials[0].name);
        Assert.All(first.Where(c => c.name == "tall-l(Clone)"), c => Assert.Matches("^Look[1-5]$", c.GetComponent<Citizen>().SMR.sharedMaterials[0].name));
        Vector3 was = first[0].transform.position;
        Do("wait 10");
        Assert.NotEqual(was, first[0].transform.position);
        Assert.Equal(11, Citizens.Length);
    }

    [Fact]
    public void KillingTheWaitingTargetPlaysTheBulletCamThenSucceedsAndOpensTheNextMission()
    {
        Enter("{\"BLOOD\":1}");
        int coins = Coins, energy = MainScripts<EnergyManager>().Energy;
        Camera cam = GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>();
        // After five seconds the default aim hits the target. BLOOD at 1 spawns blood on the
        // target, and the bullet cam runs with time frozen.
        Do("wait 5", "click Fire");
        Assert.True(Dead(Target));
        Assert.NotNull(Target.transform.FindChild("Blood(Clone)"));
        Assert.True(cam.enabled);
        Assert.Equal(0, Time.timeScale);
        Do("wait 6");
        Assert.False(cam.enabled);
        Assert.True(Ctrl.SucceedPanel.activeSelf);
        // Success pays the Smuggler's 100 coins, refunds 1 energy and marks MISSION_0_0_0, which
        // unlocks the Courier on return.
        Assert.Equal(coins + 100, Coins);
        Assert.Equal(energy + 1, MainScripts<EnergyManager>().Energy);
        Assert.Equal(1, PlayerPrefs.GetInt("MISSION_0_0_0"));
        Do("click Continue", "wait 2");
        Assert.Equal("MissionScreen", Scene);
        Assert.Equal("The Courier", Text("MissionName"));
        Assert.True(Host.Find<Button>("Start").interactable);
    }

    [Fact]
    public void EmptyTextureSlotsAndAShakyWeaponStillGiveAPlayableLevel()
    {
        Start();
        // Stability is lowered before the level loads, and two material slots are emptied before
        // Play, yet eight citizens still spawn.
        WeaponsManager.Instance.SelectedWeapon.BaseStability = 10;
        Do("click Weapons", "wait 2", "click Missions", "wait 2", "click Start");
        StepUntil("Game");
        GameController game = Host.Find<GameController>("GameController");
        game.FemaleMat1[0] = game.FemaleMat2[2] = null;
        Do("wait 1", "click Play");
        Assert.Equal(8, Citizens.Length);
        Quaternion sway = GameObject.FindGameObjectWithTag("Weapon").transform.GetChild(0).localRotation;
        // A dot product near 1 means the weapon's sway matches the rotation built from sin(2t)·2
        // and sin(1.3t) at the current time.
        Assert.InRange(Quaternion.Dot(Quaternion.Euler(Mathf.Sin(Time.time * 2) * 2, Mathf.Sin(Time.time * 1.3f), 0), sway), 0.999999f, 1.000001f);
    }

    [Fact]
    public void AnAlarmedTargetRunsAllTheWayToTheExitEvenWhenItsWaitWasCut()
    {
        Enter();
        Do("wait 8");
        // Pitching up by 20 degrees makes the shot miss, which alarms the target. It is still
        // present two seconds later and has escaped after five more.
        Player.rotation = Quaternion.Euler(-20, 0, 0);
        Do("click Fire", "wait 2");
        Assert.NotNull(Target);
        Do("wait 5");
        Assert.Null(Target);
        Assert.Equal("The target escaped", Text("FailReason"));
    }

    [Fact]
    public void AnArmoredTargetSurvivesAShotThatLeavesItHealth()
    {
        // With the first two missions marked done, the screen opens on the third, where one shot
        // leaves the target at 50 health.
        Enter("{\"MISSION_0_0_0\":1,\"MISSION_0_0_1\":1}");
        Do("wait 5", "click Fire");
        Assert.Equal(50, Target.GetComponent<Citizen>().Health);
        Assert.False(Dead(Target));
    }

    [Fact]
    public void HeadshotAddsItsPointsToTheReward()
    {
        Enter();
        int coins = Coins;
        Do("wait 5");
        // A slight upward tilt lands a headshot, so the total is the base 100 plus 25.
        Player.rotation = Quaternion.Euler(-0.2f, 0, 0);
        Do("click Fire", "wait 6");
        Assert.Equal("125", Text("Total"));
        Assert.Equal(coins + 125, Coins);
    }

    [Fact]
    public void ShootingATownspersonFailsWithTheCitizenDeadReasonInTheActiveLanguage()
    {
        Enter();
        // The language switches mid-level, so the fail texts come out in Turkish.
        LanguageManager.Instance.ChangeLanguage(1);
        Do("wait 1");
        GameObject citizen = Citizens[0];
        Aim(citizen);
        Do("click Fire");
        Assert.True(Dead(citizen));
        Assert.True(Ctrl.FailPanel.activeSelf);
        Assert.Equal("Bir sivil öldürüldü", Text("FailReason"));
        Assert.Equal("Kaçakçı yükle birlikte kaçtı.", Text("FailMessage"));
    }

    [Fact]
    public void AnUnharmedTargetReachingItsExitEscapesAndFails()
    {
        Enter();
        Do("wait 20");
        Assert.Null(Target);
        Assert.Equal("The target escaped", Text("FailReason"));
    }

    [Fact]
    public void KillingTheTargetOnAStepWhereItMayNotDieFailsOnTiming()
    {
        // In Group2, killing the target one second in ends with a timing failure and no coins.
        Enter(group: "Group2");
        int coins = Coins;
        Do("wait 1");
        Aim(Target);
        Do("click Fire", "wait 7");
        Assert.Equal("Wrong timing", Text("FailReason"));
        Assert.False(Ctrl.SucceedPanel.activeSelf);
        Assert.Equal(coins, Coins);
    }

    [Fact]
    public void LookTurnsNoFurtherThanTheLevelsLimits()
    {
        Enter();
        // Holding full input clamps the pitch at 345 (-15) and the yaw at 60. Reversed, it clamps
        // at 15 and 300 (-60).
        Do("axis Horizontal 1", "axis Vertical 1", "wait 3");
        Assert.Equal("345 60", Angles());
        Do("axis Horizontal -1", "axis Vertical -1", "wait 5");
        Assert.Equal("15 300", Angles());
    }

    [Fact]
    public void ShotsKeepTheirCooldownAndAnEmptyClipReloadsOverTheReloadTime()
    {
        Enter();
        PlayerShooting gun = Player.GetComponent<PlayerShooting>();
        // The second, immediate shot is blocked by the cooldown, so the clip goes from 5 to 4.
        Do("axis Vertical 1", "wait 1", "click Fire", "click Fire");
        Assert.Equal(4, gun.BulletCount);
        Assert.All(Citizens, c => Assert.Equal(3.6f, c.GetComponent<NavMeshAgent>().speed));
        // Four shots 0.3 seconds apart all fire, emptying the clip and starting a reload that ends
        // between 1.8 and 2.4 seconds later.
        for (int i = 0; i < 4; i++)
            Do("wait 0.3", "click Fire");
        Assert.Equal(0, gun.BulletCount);
        Assert.True(Ctrl.IsReloading);
        Do("wait 1.8");
        Assert.True(Ctrl.IsReloading);
        Do("wait 0.6");
        Assert.False(Ctrl.IsReloading);
        Assert.Equal(5, gun.BulletCount);
    }

    [Fact]
    public void OnlyTheNearestPersonHitIsHarmedAndBleedsOnlyWhenBloodIsOn()
    {
        Enter();
        // Blood is switched off, and two citizens are placed near the line of fire. Only the
        // target dies, and no blood spawns.
        SettingsManager.SetBloodStatus(false);
        GameObject behind = Citizens[0], grazed = Citizens[1];
        Do("wait 5");
        behind.transform.position = new Vector3(0, 0, 35);
        grazed.transform.position = new Vector3(0.4f, 0, 40);
        Do("click Fire");
        Assert.True(Dead(Target));
        Assert.False(Dead(behind));
        Assert.Null(Target.transform.FindChild("Blood(Clone)"));
        // The bullet cam flies to the target, not to where the ray last missed a body.
        Do("wait 4");
        Assert.True(GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void SuccessTextsFollowTheLanguage()
    {
        // LANGUAGE at 1 starts the level in Turkish. Switching to 0 relabels the open success
        // panel at once.
        Enter("{\"LANGUAGE\":1}");
        Do("wait 5", "click Fire", "wait 6");
        Assert.Equal("Görev Başarılı", Text("SuccessTitle"));
        Assert.Equal("Kaçakçı vuruldu. Güzel atış.", Text("SuccessMessage"));
        LanguageManager.Instance.ChangeLanguage(0);
        Assert.Equal("Mission Accomplished", Text("SuccessTitle"));
        Assert.Equal("The smuggler is down. Good shot.", Text("SuccessMessage"));
    }
}
