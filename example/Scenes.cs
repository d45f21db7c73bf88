/*
 * Builds the game's content in code and hands it to the engine. Register first makes the popup and
 * icon prefabs and keeps them in static fields, which the scene builders and later factories then
 * wire into components. Next it registers bullets, citizens, maps and levels under resource paths
 * taken from the English level list. Last it registers the six scene builders by build index.
 * Buttons and sliders get persistent listeners that name their target method as a string. A scene
 * builder also reaches the MainScripts object made by Splash through its tag.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the editor would hold: the six scenes and the prefabs, built from code with the fields
/// wired as an inspector would wire them. Layers: 8 Shootable, 9 PossibleTarget.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Assigned in Register and read later by the scene builders and by other prefab factories such
    /// as EnergyPopup.
    /// </summary>
    static GameObject energyPopup, storePopup, settingsPopup, damageAlert, videoAlert, bulletIcon, blood;

    public static void Register()
    {
        // The video alert reuses DamageAlertPopupScript under another name and title word, without
        // the GoToArsenal button.
        videoAlert = Engine.Prefab(() => Popup<DamageAlertPopupScript>("VideoAlertPopup", "VIDEO_ALERT").gameObject);
        storePopup = Engine.Prefab(StorePopup);
        // The EnergyPopup factory reads storePopup, which is assigned on the line before.
        energyPopup = Engine.Prefab(EnergyPopup);
        settingsPopup = Engine.Prefab(SettingsPopup);
        damageAlert = Engine.Prefab(DamageAlertPopup);
        bulletIcon = Engine.Prefab(() => Obj("BulletIcon").AddComponent<Image>().gameObject);
        blood = Engine.Prefab(() => Obj("Blood").AddComponent<ParticleSystem>().gameObject);
        Resources.Register("Bullet", Engine.Prefab(Bullet));
        // A foreach variable is new on each pass, so each of the six factories builds its own
        // name, e.g. "Citizen/tall_farmer".
        foreach (string person in new[] { "tall-l", "tall_girl1", "tall_girl2", "tall_farmer", "tall_StreetSweeper", "tall_Worker" })
            Resources.Register("Citizen/" + person, Engine.Prefab(() => Person(person)));
        // The English list supplies the city, group and mission ids and the city names used in the
        // resource paths below.
        var cities = JsonConvert.DeserializeObject<List<City>>(((TextAsset)Resources.Load("Levels_en")).text);
        foreach (City city in cities)
        {
            Resources.Register("Maps/" + city.Name, Engine.Prefab(() => Map(city)));
            foreach (MissionGroup group in city.MissionGroups)
                foreach (Mission mission in group.Missions)
                    Resources.Register($"Levels/{city.Id}/{group.Id}/{mission.Id}", Engine.Prefab(() => Level(city.Id == 0 && group.Id == 1 && mission.Id == 0)));
        }
        // The indices match Host.Start's wait for index 1 and the ChangeScreen arguments 1 and 3
        // used by the Home and Missions buttons.
        SceneManager.Register(0, "Splash", Splash);
        SceneManager.Register(1, "MainMenu", MainMenu);
        SceneManager.Register(2, "WeaponScreen", WeaponScreen);
        SceneManager.Register(3, "MissionScreen", MissionScreen);
        SceneManager.Register(4, "Game", Game);
        SceneManager.Register(5, "Loading", Loading);
    }

    // Helpers

    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root; false keeps its local values, and the
        // position is then set as a local position.
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A text; with a word id its LanguageItem fills it in the active language.</summary>
    static Text Label(GameObject parent, string name, string word = null)
    {
        Text text = Obj(name, parent).AddComponent<Text>();
        if (word != null)
            text.gameObject.AddComponent<LanguageItem>().Id = word;
        return text;
    }

    static Button Btn(GameObject parent, string name, Object target, string method, object arg = null, string word = null)
    {
        // The button sits on a Label, so its Text and any word id come along, and Show prints that
        // text inside the brackets.
        Button button = Label(parent, name, word).gameObject.AddComponent<Button>();
        // The listener stores the target, the method name and an optional argument, so the name
        // must match a method on the target.
        button.onClick.AddPersistentListener(target, method, arg);
        return button;
    }

    static Slider Slide(GameObject parent, string name, float min, float max, Object target = null, string method = null)
    {
        Slider slider = Obj(name, parent).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // Sliders start at their minimum, e.g. Zoom at 1 and Energy at 0.
        slider.value = min;
        if (target != null)
            slider.onValueChanged.AddPersistentListener(target, method);
        return slider;
    }

    /// <summary>
    /// A scene that calls this needs an object tagged MainScripts, created by Splash, to exist
    /// while it is being built.
    /// </summary>
    static ScreenManager Screens() => GameObject.FindGameObjectWithTag("MainScripts").GetComponent<ScreenManager>();

    /// <summary>
    /// Each scene gets its own Canvas tagged MainCanvas, and its UI hangs under it.
    /// </summary>
    static GameObject Canvas() => Obj("Canvas", tag: "MainCanvas").AddComponent<Canvas>().gameObject;

    // Scenes

    static void Splash()
    {
        // All managers share one object. LanguageManager comes before LevelsManager, whose Awake
        // reads LanguageManager.Instance.
        GameObject main = Obj("MainScripts", tag: "MainScripts");
        main.AddComponent<ScreenManager>();
        main.AddComponent<LanguageManager>();
        main.AddComponent<LevelsManager>();
        main.AddComponent<WeaponsManager>();
        main.AddComponent<CoinManager>();
        main.AddComponent<DiamondManager>();
        main.AddComponent<EnergyManager>();
        SoundManager sound = main.AddComponent<SoundManager>();
        sound.Music = Obj("Music", main).AddComponent<AudioSource>();
        sound.Shoot = Obj("ShootSound", main).AddComponent<AudioSource>();
        main.AddComponent<SettingsManager>();
        // IAPManager is on the same object as DiamondManager because ProcessPurchase finds it with
        // GetComponent.
        main.AddComponent<IAPManager>();
        main.AddComponent<AdmobManager>().VideoAdAlertPopup = videoAlert;
    }

    /// <summary>Coins, diamonds, energy and its countdown, the popup buttons; returns the Home button.</summary>
    static GameObject TopBar(GameObject canvas)
    {
        // The energy slider spans 0..5 and has no listener, so it only displays the value
        // TopBarController gives it.
        GameObject bar = Obj("TopBar", canvas);
        TopBarController top = bar.AddComponent<TopBarController>();
        top.CoinText = Label(bar, "Coins");
        top.DiamondText = Label(bar, "Diamonds");
        top.Energy = Slide(bar, "Energy", 0, 5);
        Label(bar, "EnergyTimer").gameObject.AddComponent<EnergyTimerController>();
        top.EnergyPopup = energyPopup;
        top.StorePopup = storePopup;
        Btn(bar, "AddEnergy", top, "OpenEnergyBuyPopup");
        Btn(bar, "AddDiamonds", top, "OpenStorePopup");
        // Returns the Home button's object so MainMenu can pass it on as BackBtn; the other scenes
        // ignore it.
        return Btn(bar, "Home", Screens(), "ChangeScreen", 1, "BACK").gameObject;
    }

    static void MainMenu()
    {
        GameObject canvas = Canvas();
        GameObject home = TopBar(canvas);
        MainMenuController menu = Obj("Menu", canvas).AddComponent<MainMenuController>();
        // The menu buttons below are children of the Animator's object.
        menu.BottomMenuAC = Obj("BottomMenu", canvas).AddComponent<Animator>();
        menu.SettingsPopup = settingsPopup;
        menu.StorePopup = storePopup;
        menu.BackBtn = home;
        GameObject bottom = menu.BottomMenuAC.gameObject;
        Btn(bottom, "Settings", menu, "OpenSettingsPopup", word: "MENU_SETTINGS");
        Btn(bottom, "Store", menu, "OpenStorePopup", word: "MENU_STORE");
        Btn(bottom, "Weapons", menu, "WeaponScreenBtnClicked", word: "MENU_WEAPONS");
        Btn(bottom, "Video", menu, "WatchVideoClicked", word: "MENU_VIDEO");
        Btn(bottom, "Interstitial", menu, "ShowIntAd");
        Btn(bottom, "Test", menu, "RemoveCoinTest");
        Btn(bottom, "Facebook", menu, "Facebook");
        Btn(bottom, "Twitter", menu, "Twitter");
        Btn(bottom, "MoreGames", menu, "MoreGame");
    }

    static void WeaponScreen()
    {
        GameObject canvas = Canvas();
        TopBar(canvas);
        // ChangeScreen gets 3, the MissionScreen's build index.
        Btn(canvas, "Missions", Screens(), "ChangeScreen", 3, "MISSIONS");
    }

    static void MissionScreen()
    {
        GameObject canvas = Canvas();
        TopBar(canvas);
        MissionScreenController ms = Obj("MissionScreen", canvas).AddComponent<MissionScreenController>();
        ms.MapLayer = Obj("MapLayer", canvas);
        ms.CityBack = Btn(canvas, "PreviousCity", ms, "PreviousCity");
        ms.CitySelect = Label(canvas, "City");
        ms.CityNext = Btn(canvas, "NextCity", ms, "NextCity");
        // The detail object is both assigned to MissionDetail and kept locally as the parent of
        // the labels and buttons that follow.
        GameObject detail = ms.MissionDetail = Obj("MissionDetail", canvas);
        ms.LevelHeader = Label(detail, "MissionName");
        ms.LevelNumberText = Label(detail, "MissionNumber");
        ms.MissionDescription = Label(detail, "Description");
        ms.EnergyConsumeText = Label(detail, "EnergyCost");
        ms.RewardCoinText = Label(detail, "Reward");
        ms.CompletedText = Label(detail, "Completed", "COMPLETED");
        ms.LevelBack = Btn(detail, "PreviousMission", ms, "PreviousMission");
        ms.LevelNext = Btn(detail, "NextMission", ms, "NextMission");
        ms.DamageRecommendedBtn = Btn(detail, "DamageHint", ms, "DamageRecommendedBtnClicked");
        ms.StartBtn = Btn(detail, "Start", ms, "StartGame", word: "START");
        ms.EnergyBuyPopup = energyPopup;
        ms.DamageAlertPopup = damageAlert;
        Btn(canvas, "Back", ms, "BackClicked", word: "BACK");
    }

    static void Loading()
    {
        LoadingScreenManager loading = Obj("Loading").AddComponent<LoadingScreenManager>();
        // Loading has no canvas; its objects sit at the root, and the fade overlay starts
        // inactive.
        loading.progressBar = Obj("ProgressBar").AddComponent<Image>();
        loading.fadeOverlay = Obj("FadeOverlay").AddComponent<Image>();
        loading.fadeOverlay.gameObject.SetActive(false);
        loading.audioListener = Obj("Listener").AddComponent<AudioListener>();
    }

    /// <summary>The play scene; the panels come before the PlayScreenController so their Awake runs before it hides them.</summary>
    static void Game()
    {
        // The Player tag is what Show looks for before it prints townsperson directions.
        GameObject player = Obj("Player", tag: "Player");
        PlayerLook look = player.AddComponent<PlayerLook>();
        PlayerShooting shooting = player.AddComponent<PlayerShooting>();
        PlayerAnimations animations = player.AddComponent<PlayerAnimations>();
        // The Weapon object, tagged Weapon, sits at local (0.2, -0.2, 0.5) under the player, and
        // the Rifle is its child.
        Obj("Rifle", Obj("Weapon", player, "Weapon", 0.2f, -0.2f, 0.5f)).AddComponent<WeaponStability>();
        GameObject bulletCam = Obj("BulletCam", tag: "BulletCam");
        // The bullet camera starts disabled.
        bulletCam.AddComponent<Camera>().enabled = false;
        bulletCam.AddComponent<CameraFilterPack_Blur_Focus>();
        Obj("TargetCam").AddComponent<Camera>().gameObject.AddComponent<TargetCamScript>();

        GameObject canvas = Canvas();
        GameObject before = Obj("BeforeGamePanel", canvas);
        BeforeGameInfoHud info = before.AddComponent<BeforeGameInfoHud>();
        info.MainHeader = Label(before, "MissionName");
        info.SumText = Label(before, "Goal");
        info.DescriptionText = Label(before, "Description");
        GameObject success = Obj("SuccessPanel", canvas);
        Label(success, "SuccessTitle", "SUCCESS");
        SuccessHud successHud = success.AddComponent<SuccessHud>();
        successHud.SuccessMessage = Label(success, "SuccessMessage");
        successHud.RewardText = Label(success, "Reward");
        successHud.HeadShotRewardText = Label(success, "Headshot");
        successHud.TotalRewardText = Label(success, "Total");
        GameObject fail = Obj("FailPanel", canvas);
        Label(fail, "FailTitle", "FAILED");
        FailHud failHud = fail.AddComponent<FailHud>();
        failHud.FailMessage = Label(fail, "FailMessage");
        failHud.FailReasonText = Label(fail, "FailReason");
        GameObject hud = Obj("PlayHud", canvas);
        // Zoom spans 1..4 and starts at 1.
        look.ZoomSlider = Slide(hud, "Zoom", 1, 4);
        shooting.BulletHolder = Obj("Clip", hud);
        shooting.Bullet = bulletIcon;
        shooting.Blood = blood;
        shooting.PlayerAnimController = animations;
        Btn(hud, "Fire", shooting, "Shoot");

        PlayScreenController play = Obj("PlayScreen", tag: "PlayScreenController").AddComponent<PlayScreenController>();
        play.BeforeGamePanel = before;
        play.SucceedPanel = success;
        play.FailPanel = fail;
        play.PlayHud = hud;
        play.PlayerLookCtrl = look;
        // Five radio audio sources are made as children of the PlayScreen object, "Radio0" to
        // "Radio4".
        play.RadioSuccess = Enumerable.Range(0, 5).Select(i => Obj("Radio" + i, play.gameObject).AddComponent<AudioSource>()).ToArray();
        // Look, shooting and CreateBullet all hold the same PlayScreenController.
        look.PlayScreenCtrl = shooting.PlayScreenCtrl = play;
        Obj("BulletScript", tag: "BulletScript").AddComponent<CreateBullet>().PlayScreenCtrl = play;
        Btn(before, "Play", play, "StartGame", word: "START");
        Btn(success, "Continue", play, "ContinueClicked", word: "CONTINUE");
        // Both Continue buttons, on the success panel and the fail panel, call the same method.
        Btn(fail, "Continue", play, "ContinueClicked", word: "CONTINUE");

        GameController game = Obj("GameController").AddComponent<GameController>();
        // The controller gets six materials named Look0..Look5 and three dress and three coat
        // textures.
        game.Materials = Enumerable.Range(0, 6).Select(i => new Material { name = "Look" + i }).ToArray();
        game.FemaleMat1 = Enumerable.Range(0, 3).Select(i => new Texture { name = "Dress" + i }).ToArray();
        game.FemaleMat2 = Enumerable.Range(0, 3).Select(i => new Texture { name = "Coat" + i }).ToArray();
        // Empty parent objects for townspeople, targets and women.
        game.Citizen_ = Obj("Citizens");
        game.Target_ = Obj("Targets");
        game.FemaleCitizen_ = Obj("Women");
    }

    // Prefabs

    /// <summary>A popup: its title, its script and a Close button calling the script's DisposePopup.</summary>
    static T Popup<T>(string name, string word) where T : Component, new()
    {
        // Every T must have a method named DisposePopup, which the Close button calls by name.
        GameObject popup = Obj(name);
        Label(popup, name + "Title", word);
        T script = popup.AddComponent<T>();
        Btn(popup, "Close", script, "DisposePopup", word: "CLOSE");
        return script;
    }

    static GameObject DamageAlertPopup()
    {
        DamageAlertPopupScript script = Popup<DamageAlertPopupScript>("DamageAlertPopup", "DAMAGE_ALERT");
        Btn(script.gameObject, "GoToArsenal", script, "GoToArsenal", word: "GO_TO_ARSENAL");
        return script.gameObject;
    }

    static GameObject EnergyPopup()
    {
        EnergyBuyPopupController energy = Popup<EnergyBuyPopupController>("EnergyPopup", "ENERGY");
        energy.StorePopup = storePopup;
        Btn(energy.gameObject, "WatchVideo", energy, "WatchVideoClicked", word: "WATCH_VIDEO");
        Btn(energy.gameObject, "BuyEnergy", energy, "BuyEnergyClicked", word: "BUY_ENERGY");
        return energy.gameObject;
    }

    static GameObject StorePopup()
    {
        StorePopupController store = Popup<StorePopupController>("StorePopup", "MENU_STORE");
        foreach (string gem in new[] { "Blue", "Red", "Green", "Pink", "Yellow", "Purple" })
        {
            // Field names come from the gem name: "Blue" fills BlueHeader and BluePrice, and its
            // Buy button gets the value of Gems.BLUE_GEM. A missing field makes GetField return
            // null, and using it throws.
            typeof(StorePopupController).GetField(gem + "Header").SetValue(store, Label(store.gameObject, gem + "Name"));
            typeof(StorePopupController).GetField(gem + "Price").SetValue(store, Label(store.gameObject, gem + "Price"));
            Btn(store.gameObject, "Buy" + gem, store, "BuyAttempt", typeof(Gems).GetField(gem.ToUpper() + "_GEM").GetValue(null), "BUY");
        }
        // The exchange popup is a separate root object, reached only through store.Exchange.
        store.Exchange = ExchangePopup();
        Btn(store.gameObject, "GoExchange", store, "GoExchange", word: "EXCHANGE");
        return store.gameObject;
    }

    static GameObject ExchangePopup()
    {
        ExchangePopup exchange = Popup<ExchangePopup>("ExchangePopup", "EXCHANGE");
        exchange.DiamondText = Label(exchange.gameObject, "DiamondLabel");
        exchange.CoinText = Label(exchange.gameObject, "CoinsToGet");
        exchange.DiamondIF = Obj("DiamondsToGive", exchange.gameObject).AddComponent<InputField>();
        // DiamondChanged runs on each edit of the diamonds field.
        exchange.DiamondIF.onValueChanged.AddPersistentListener(exchange, "DiamondChanged");
        Btn(exchange.gameObject, "Exchange", exchange, "Exchange", word: "EXCHANGE");
        return exchange.gameObject;
    }

    static GameObject SettingsPopup()
    {
        SettingsPopupController settings = Popup<SettingsPopupController>("SettingsPopup", "MENU_SETTINGS");
        GameObject popup = settings.gameObject;
        // The popup object is also used as its own PanelCanvas.
        settings.PanelCanvas = popup;
        Label(popup, "MusicLabel", "MUSIC");
        settings.MusicVolumeObject = Slide(popup, "Music", 0, 1, settings, "MusicVolumeChanged").gameObject;
        Label(popup, "SoundLabel", "SOUND");
        settings.SoundVolumeObject = Slide(popup, "Sound", 0, 1, settings, "SoundVolumeChanged").gameObject;
        Label(popup, "BloodLabel", "BLOOD");
        settings.BloodObject = Slide(popup, "Blood", 0, 1, settings, "BloodChanged").gameObject;
        Label(popup, "LanguageLabel", "LANGUAGE");
        // The language dropdown gets no listener here; a LanguageDropdown sits on the same object.
        Obj("Language", popup).AddComponent<Dropdown>().gameObject.AddComponent<LanguageDropdown>();
        return popup;
    }

    static GameObject Bullet()
    {
        // Model is a child of Bullet, Shell and Swirls are children of Model, and the outer Bullet
        // object is what gets returned.
        GameObject model = Obj("Model", Obj("Bullet"));
        Obj("Shell", model);
        Obj("Swirls", model).AddComponent<ParticleSystem>();
        return model.transform.parent.gameObject;
    }

    /// <summary>A townsperson: a wide box on PossibleTarget, and on its body a mesh collider on Shootable.</summary>
    static GameObject Person(string name)
    {
        GameObject person = Obj(name, tag: "Citizen");
        // The wide box on layer 9 spans y 0..1.8, since a size of 1.8 centred at 0.9 fits that
        // range.
        person.layer = 9;
        BoxCollider box = person.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.9f, 0);
        box.size = new Vector3(1, 1.8f, 1);
        Citizen citizen = person.AddComponent<Citizen>();
        person.AddComponent<Animator>();
        person.AddComponent<NavMeshAgent>();
        GameObject body = Obj("Body", person);
        body.layer = 8;
        body.AddComponent<Animation>();
        citizen.SMR = body.AddComponent<SkinnedMeshRenderer>();
        // Materials are named after the prefab, e.g. "tall_farmer0" to "tall_farmer2".
        citizen.SMR.sharedMaterials = Enumerable.Range(0, 3).Select(i => new Material { name = name + i }).ToArray();
        MeshCollider mesh = body.AddComponent<MeshCollider>();
        mesh.center = new Vector3(0, 0.9f, 0);
        mesh.size = new Vector3(0.5f, 1.8f, 0.4f);
        // The narrower 0.5 × 1.8 × 0.4 mesh collider on layer 8 and its MeshColliderUpdate both
        // start disabled.
        mesh.enabled = false;
        body.AddComponent<MeshColliderUpdate>().enabled = false;
        return person;
    }

    static GameObject Map(City city)
    {
        GameObject map = Obj(city.Name);
        MapController controller = map.AddComponent<MapController>();
        // Only city id 1 gets the "Soon" label.
        if (city.Id == 1)
            controller.Soon = Label(map, "Soon", "SOON");
        foreach (MissionGroup group in city.MissionGroups)
            Btn(map, "Group" + (group.Id + 1), controller, "ChangeMissionGroup", group.Id);
        return map;
    }

    /// <summary>
    /// A level: the player's post looking north, townspeople north of the target's street, and the
    /// target's route: in from the west, to the spot straight ahead, a wait, then a run to the exit.
    /// </summary>
    static GameObject Level(bool walkCannotDie)
    {
        GameObject level = Obj("Level");
        // The eye sits 1.6 above the level origin and may turn 60° left or right and 15° up or
        // down.
        PlayerLookLimit limit = Obj("PlayerPos", level, "PlayerPos", 0, 1.6f, 0).AddComponent<PlayerLookLimit>();
        limit.left = limit.right = 60;
        limit.up = limit.down = 15;
        // Eight InitialS points lie between z 40 and 70, and four Spawn points lie farther out to
        // the sides.
        foreach ((float x, float z) in new[] { (-12f, 40f), (12f, 42f), (-8f, 55f), (6f, 60f), (15f, 50f), (-15f, 65f), (3f, 48f), (-4f, 70f) })
            Obj("InitialS", level, "InitialS", x, 0, z);
        foreach ((float x, float z) in new[] { (-20f, 70f), (20f, 70f), (-25f, 50f), (25f, 55f) })
            Obj("Spawn", level, "Spawn", x, 0, z);
        GameObject data = Obj("TargetData", level, "TargetData");
        TargetScript target = data.AddComponent<TargetScript>();
        // The target spawns at (-6, 30), walks to (0, 30), waits 6 there, then runs to (15, 45).
        target.Route = new[] { Step(data, Enums.Action.Spawn, -6, 30), Step(data, Enums.Action.Walk, 0, 30), Step(data, Enums.Action.Wait, 0, 30, 6), Step(data, Enums.Action.Run, 15, 45) };
        // Route[1] is the Walk step; it has CanDie false only in level 0/1/0.
        target.Route[1].GetComponent<TargetActionData>().CanDie = !walkCannotDie;
        return level;
    }

    static GameObject Step(GameObject data, Enums.Action type, float x, float z, float time = 0)
    {
        // Each step object is named after its action, e.g. "Walk", and placed at (x, 0, z) under
        // TargetData.
        TargetActionData step = Obj(type.ToString(), data, x: x, z: z).AddComponent<TargetActionData>();
        step.Type = type;
        step.Time = time;
        return step.gameObject;
    }
}
