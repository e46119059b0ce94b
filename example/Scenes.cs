/*
 * Builds the menu scene and the game scene in code, in place of serialized Unity scenes. Each
 * builder creates objects, attaches the game's scripts and fills their fields with the objects and
 * values they expect. Obj, Tweened and Box are small helpers used throughout; Hero, Car, Enemy,
 * Level and Marker build the larger pieces of the game scene. Enemy and effect objects are taken
 * out of the scene as prefabs for later copying, and levels start inactive. EngineHost.Load runs a
 * builder and only then wakes the new objects, so fields can be filled in any order.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using CompleteProject;

/// <summary>
/// Builds the two scenes in code, with the fields a Unity scene would hold for each script.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Parents the object before setting localPosition, so x, y and z are relative to the parent.
    /// SetActive comes last, so a hidden object is still placed. For example, Obj("EndPoint",
    /// level, 0, 0, -10) under a level at (5, 0, 0) sits at world (5, 0, -10).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI element with a TweenPosition from below the screen to its place.</summary>
    static GameObject Tweened(string name, GameObject parent, bool shown)
    {
        GameObject go = Obj(name, parent);
        var tween = go.AddComponent<TweenPosition>();
        // Only from is set; to keeps its default of zero, so a shown element sits at the world
        // origin and a hidden one 10 units below it.
        tween.from = new Vector3(0, -10, 0);
        // tweenFactor matches the starting end. Playing forward from hidden moves the element up,
        // and playing back from shown moves it down, because the tween steps the factor from where
        // it stands.
        tween.tweenFactor = shown ? 1 : 0;
        // Sets the world position, the same value the tween writes when it plays.
        go.transform.position = shown ? tween.to : tween.from;
        return go;
    }

    static T Box<T>(GameObject go, float sizeX, float sizeY, float sizeZ) where T : Collider
    {
        T collider = go.AddComponent<T>();
        // The center is raised by half the height so the box rises from the object's position: a
        // height of 2 spans y 0 to 2.
        collider.size = new Vector3(sizeX, sizeY, sizeZ);
        collider.center = new Vector3(0, sizeY / 2, 0);
        return collider;
    }

    /// <summary>Scene 0: the main menu with level selection.</summary>
    public static void Menu()
    {
        // Tagged so that Camera.main, which looks the camera up by this tag, finds it.
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject music = Obj("BGsound");
        // Started here, so its isPlaying is already true when the menu scripts wake.
        music.AddComponent<AudioSource>().Play();
        Obj("BtnTap").AddComponent<AudioSource>();
        // Its Awake keeps one instance across scene loads and destroys any later copy.
        Obj("ConsoliAds").AddComponent<ConsoliAds>();

        GameObject canvas = Obj("MainMenu");
        canvas.AddComponent<AudioSource>();
        var menu = canvas.AddComponent<MainMenuController>();
        // The three panels, the logo and the sound button all start shown, at the tween's end
        // point.
        menu.MMPanel = new[] { Tweened("Front", canvas, true), Tweened("Top", canvas, true), Tweened("Bottom", canvas, true) };
        menu.LogoUI = Tweened("Logo", canvas, true);
        menu.SoundButton = menu.SoundBtn1 = Tweened("SoundBtn", canvas, true);
        menu.SoundButton.AddComponent<Image>();
        menu.On = new Sprite { name = "On" };
        menu.Off = new Sprite { name = "Off" };
        menu.BGMusic = music;
        // The level pop-up, cross image and loading image start at the hidden end of their tweens
        // but stay active.
        menu.LevelSelectPopUp = Tweened("LevelPopUp", canvas, false);
        menu.CrossRawImage = Tweened("CrossRawImage", canvas, false);
        menu.appExitPopUp = Obj("ExitPopUp", canvas, active: false);

        // The level buttons sit under the level pop-up, which is active but placed below the
        // screen until its tween plays.
        var selection = Obj("LevelSelection", canvas).AddComponent<LevelSelectionSMR>();
        selection.LevelBtnParent = Obj("LevelButtons", menu.LevelSelectPopUp);
        // Ten buttons named Level1 to Level10, each with a Lock child; the run counts how many
        // children of LevelBtnParent end up interactable.
        for (int i = 1; i <= 10; i++)
        {
            GameObject button = Obj("Level" + i, selection.LevelBtnParent);
            button.AddComponent<Button>();
            Obj("Lock", button);
        }
        selection.loadingimage = Tweened("Loading", canvas, false);
        selection.MainCamera = camera;
        selection.MMC = menu;
        // The play button starts at the hidden end of its tween.
        Obj("PlayButtons").AddComponent<SoundOnAwake>().PlayButtons = new[] { Tweened("PlayBtn", canvas, false) };
    }

    /// <summary>Scene 1: the city with the hero, a car, the levels and the enemy prefabs.</summary>
    public static void Game()
    {
        // Thirty units up; the camera stub casts screen rays straight down from its position.
        GameObject camera = Obj("Main Camera", null, 0, 30, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // A 1000 by 1000 box placed at y = -1 with its center raised 0.5, so it spans y -1 to 0
        // and its top is level with where objects stand.
        Box<BoxCollider>(Obj("Ground", null, 0, -1, 0), 1000, 1, 1000);
        var btnTap = Obj("BtnTap").AddComponent<AudioSource>();
        Obj("Vehicle Manager").AddComponent<EVP.VehicleManager>();
        GameObject miniMap = Obj("MiniMap");
        miniMap.AddComponent<bl_MiniMap>();

        GameObject ui = Obj("UIManager");
        var uim = ui.AddComponent<UIManager>();
        uim.PlayCanvas = Obj("PlayCanvas", ui);
        // The fail panel is active but off screen, and UIManager shows it by playing its tween
        // forward. The success panel starts inactive and is shown with SetActive.
        uim.LevelFailPanel = Tweened("LevelFailPanel", ui, false);
        uim.LevelSuccessPanel = Obj("LevelSuccessPanel", ui, active: false);
        // Found again by the name HintPanel under the UI manager's transform; while it is active,
        // the run presses the hint OK button each frame.
        GameObject hintPanel = Obj("HintPanel", ui, active: false);
        var hintText = hintPanel.AddComponent<Text>();
        // RewardScript, both HintManagers and the tutorial share this one panel and its Text.
        var reward = ui.AddComponent<RewardScript>();
        reward.UIM = uim;
        reward.HintPanel = hintPanel;
        reward.HintText = hintText;

        GameObject manager = Obj("GameManager");
        var gm = manager.AddComponent<MyGameManager>();
        reward.GM = gm;
        gm.UIM = uim;
        gm.MiniMap = miniMap;
        // A child of the fail panel, so it moves with that panel's tween.
        gm.RewardedVideoObject = Obj("RewardedVideo", uim.LevelFailPanel);
        gm.RewardedVideoText = gm.RewardedVideoObject.AddComponent<Text>();
        gm.CarStart = manager.AddComponent<AudioSource>();
        // The hint panel's OK button calls this one.
        var okButton = manager.AddComponent<HintManager>();
        okButton.HintPanel = hintPanel;
        okButton.btnTap = btnTap;
        gm.FadeInImg = Obj("FadeImage", uim.PlayCanvas, active: false);
        gm.FadeInImg.AddComponent<Image>();
        gm.FadeInImg.AddComponent<FadeinFadeOut>();
        gm.MYCAR = new[] { Obj("CarCamera", active: false), Obj("CarControls", uim.PlayCanvas, active: false) };

        var particles = Obj("ParticleList").AddComponent<AssignPArticleList>();
        // All effects are prefabs, so they take no frames until copied.
        particles.particlesList = new[] { Effect("Blood1"), Effect("Blood2"), Effect("Blood3") };
        particles.bloodParticle = Effect("BloodSplash");
        particles.soundList = new[] { new AudioClip { name = "Hit1" }, new AudioClip { name = "Hit2" }, new AudioClip { name = "Hit3" } };
        particles.HitSound = particles.gameObject.AddComponent<AudioSource>();

        // Callers rely on this order: HERO[1] is the hero and HERO[2] its right fist, which the
        // run pushes against enemies.
        gm.HERO = Hero(gm, uim);
        gm.HeroRender = Obj("HeroRender", gm.HERO[1]);
        gm.CityCars = new[] { Car(uim) };

        var spawner = Obj("Generate_Prisoner").AddComponent<Generate_Prisoner>();
        spawner.EnemyCounterText = Obj("EnemyCounter", uim.PlayCanvas).AddComponent<Text>();
        // Three prefabs: hand fighters and gunmen tagged Enemy, and the boss tagged Boss; only the
        // gunman gets a gun.
        spawner.EnemyHand = Enemy("Enemy", "Enemy", false);
        spawner.EnemySword = Enemy("Gunman", "Enemy", true);
        spawner.Boss = Enemy("Boss", "Boss", false);
        spawner.MenPos = new GameObject[0];
        gm.GP = spawner;

        // Level 1 sits at x = 5. Its markers at local (3, 6) and (-3, 6) stand at world (8, 0, 6)
        // and (2, 0, 6), and its EndPoint at (5, 0, -10).
        GameObject level1 = Level(1, gm, uim, 5, 0);
        Marker(level1, "EnemyHand", 3, 6);
        Marker(level1, "EnemyHand", -3, 6);
        Obj("SwitchtoCar", level1, 3, 0, 0, false);
        var tutorial = Obj("Tutorial", level1).AddComponent<Level1Tutorial>();
        tutorial.HintPanel = hintPanel;
        tutorial.HintText = hintText;
        tutorial.UIStuff = new[] { Obj("PunchBtn", uim.PlayCanvas), Obj("SwitchWeaponBtn", uim.PlayCanvas) };
        // Each tutorial button gets a scale tween from 1 to 1.2, which stays off until played.
        foreach (GameObject button in tutorial.UIStuff)
        {
            var pulse = button.AddComponent<TweenScale>();
            pulse.from = Vector3.one;
            pulse.to = new Vector3(1.2f, 1.2f, 1.2f);
        }
        tutorial.HandStuff = new[] { Tweened("Hand", uim.PlayCanvas, false) };
        tutorial.HandStuff[0].AddComponent<Image>();
        // Tweened leaves the hand active, so it is switched off here after its Image is added.
        tutorial.HandStuff[0].SetActive(false);

        // At local (-6, 0, 0), which is world (-1, 0, 0): a 2 by 2 by 2 trigger box the hero can
        // walk into.
        GameObject hint = Obj("Hint", level1, -6, 0, 0);
        Box<BoxCollider>(hint, 2, 2, 2);
        hint.AddComponent<bl_MiniMapItem>();
        var hintManager = hint.AddComponent<HintManager>();
        hintManager.HintText = "Get in a car at its door";
        hintManager.HintPanel = hintPanel;
        hintManager.HintPanelText = hintText;
        hintManager.HintRotator = Obj("HintRotator", hint);
        hintManager.btnTap = btnTap;

        // At world (-1, 0, 8), with a 4 by 4 footprint.
        GameObject restArea = Obj("RestArea", level1, -6, 0, 8);
        Box<BoxCollider>(restArea, 4, 2, 4);
        var rest = restArea.AddComponent<GameRestArea>();
        rest.MessageUI = Obj("Message", uim.PlayCanvas, active: false);
        rest.MessageText = rest.MessageUI.AddComponent<Text>();

        // Level 2, at (20, 0, 20), mixes a hand fighter, a gunman and a boss; its EndPoint stands
        // at world (20, 0, 10).
        GameObject level2 = Level(2, gm, uim, 20, 20);
        Marker(level2, "EnemyHand", 3, 6);
        Marker(level2, "EnemySword", -3, 6);
        Marker(level2, "Boss", 0, 9);
        // Levels[0] is level 1, which the run reads for its EndPoint.
        gm.Levels = new[] { level1, level2 };
    }

    static GameObject Effect(string name)
    {
        // Created in the scene, then taken out of its roots by Prefab, so it is never woken or
        // stepped; only copies made by Instantiate come to life.
        GameObject effect = EngineHost.Prefab(Obj(name));
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    /// <summary>HERO[0] the model, HERO[1] the hero itself, HERO[2] the right fist.</summary>
    static GameObject[] Hero(MyGameManager gm, UIManager uim)
    {
        // At the world origin; it is not a prefab, so it wakes with the scene.
        GameObject hero = Obj("Hero");
        hero.tag = "Player";
        hero.layer = LayerMask.NameToLayer("Player");
        // Height 2, so the capsule's box spans y 0 to 2 above the hero.
        Box<CapsuleCollider>(hero, 1, 2, 1);
        hero.AddComponent<Animator>();
        hero.AddComponent<HeroCtrl>();
        hero.AddComponent<IsHittingScript>();
        var health = hero.AddComponent<PlayerHealth>();
        health.PlayerSlider = Obj("HealthBar", uim.PlayCanvas).AddComponent<Slider>();
        health.ScreenBlood = Obj("ScreenBlood", uim.PlayCanvas, active: false);

        var weapon = hero.AddComponent<ActiveWeapon>();
        // Two fists serve as handColliders and a bat and a pipe as playerWeapons, all built by
        // Weapon at the same hand offset.
        weapon.handColliders = new[] { Weapon<CapsuleCollider>("LeftFist", hero), Weapon<CapsuleCollider>("RightFist", hero) };
        weapon.playerWeapons = new[] { Weapon<MeshCollider>("Bat", hero), Weapon<MeshCollider>("Pipe", hero) };
        weapon.playerWeaponHolsters = new[] { Obj("BatHolster", hero), Obj("PipeHolster", hero) };
        // The holster meshes start hidden.
        foreach (GameObject holster in weapon.playerWeaponHolsters) holster.AddComponent<MeshRenderer>().enabled = false;
        // The bat is both the first weapon and BatWeapon, and its holster is likewise the first
        // holster.
        weapon.BatWeapon = weapon.playerWeapons[0];
        weapon.BatWeaponHolster = weapon.playerWeaponHolsters[0];
        weapon.Shield = Obj("Shield", hero, active: false);

        GameObject gun = Obj("Gun", hero, 0, 1.2f, 0);
        gun.AddComponent<AudioSource>();
        var shooting = gun.AddComponent<PlayerShooting>();
        shooting.GM = gm;
        shooting.faceLight = gun.AddComponent<Light>();
        // 0.6 ahead of the gun, which is 1.2 above the hero's feet.
        shooting.ShootOrigin = Obj("ShootOrigin", gun, 0, 0, 0.6f);
        shooting.ShootOrigin.AddComponent<ParticleSystem>();
        shooting.ShootOrigin.AddComponent<LineRenderer>();
        return new[] { Obj("Model", hero), hero, weapon.handColliders[1] };
    }

    static GameObject Weapon<T>(string name, GameObject holder) where T : Collider
    {
        // Each weapon sits 0.4 right, 1 up and 0.5 forward of its holder, the same offset the
        // enemy forearm uses, and carries WeaponHit as its marker.
        GameObject weapon = Obj(name, holder, 0.4f, 1, 0.5f);
        weapon.AddComponent<T>();
        weapon.AddComponent<PlayerAI>();
        weapon.AddComponent<WeaponHit>();
        return weapon;
    }

    /// <summary>City car "0": its name is its CarNum.</summary>
    static GameObject Car(UIManager uim)
    {
        // At world (10, 0, 0), tagged Vehicle, with a kinematic body.
        GameObject car = Obj("0", null, 10, 0, 0);
        car.tag = "Vehicle";
        car.AddComponent<Rigidbody>().isKinematic = true;
        Box<BoxCollider>(car, 2, 1.5f, 4);
        // Driving and engine sound start disabled.
        car.AddComponent<EVP.VehicleController>().enabled = false;
        car.AddComponent<EVP.VehicleAudio>().enabled = false;
        car.AddComponent<bl_MiniMapItem>();
        Obj("StartPoint", car, -2, 0, 0);
        GameObject door = Obj("ChangePlayer", car);
        // The door trigger is 4 by 6, wider and longer than the 2 by 4 car body, so it reaches
        // past the car's sides; its button starts hidden.
        Box<BoxCollider>(door, 4, 2, 6);
        door.AddComponent<ChangePlayer>().DoorBtn = Obj("DoorBtn", uim.PlayCanvas, active: false);
        return car;
    }

    static GameObject Enemy(string name, string tag, bool gunman)
    {
        // A prefab from the start: Generate_Prisoner receives this object, and only copies of it
        // wake and act.
        GameObject enemy = EngineHost.Prefab(Obj(name));
        enemy.tag = tag;
        enemy.layer = LayerMask.NameToLayer("Shootable");
        Box<CapsuleCollider>(enemy, 1, 2, 1);
        enemy.AddComponent<Animator>();
        // The agent stops once it is within 1.5 units of its destination.
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        var ai = enemy.AddComponent<MyEnemyAI>();
        enemy.AddComponent<NavAgentMove>().police = true;
        enemy.AddComponent<AIEnemyHit>();
        enemy.AddComponent<bl_MiniMapItem>();
        // The forearm is the enemy's only hand collider, at the same offset as the hero's fists.
        ai.forearm = Obj("Forearm", enemy, 0.4f, 1, 0.5f);
        ai.forearm.AddComponent<CapsuleCollider>();
        ai.forearm.AddComponent<WeaponHit>();
        // The bar is a child of a background object 2.2 above the enemy's feet.
        ai.HealthBar = Obj("HealthBar", Obj("HealthBarBG", enemy, 0, 2.2f, 0));
        var weapon = enemy.AddComponent<ActiveWeapon>();
        weapon.BatWeapon = Obj("Bat", enemy, active: false);
        weapon.handColliders = new[] { ai.forearm };
        GameObject vision = Obj("Vision", enemy);
        // Vision covers 10 by 10 around the enemy; a gunman's range box below covers 16 by 16.
        Box<BoxCollider>(vision, 10, 2, 10);
        vision.AddComponent<EnemyVision>();
        if (gunman)
        {
            GameObject gun = Obj("EnemyGun", enemy, 0, 1.2f, 0.5f);
            gun.AddComponent<ParticleSystem>();
            gun.AddComponent<LineRenderer>();
            gun.AddComponent<AudioSource>();
            var shooting = gun.AddComponent<EnemyShooting>();
            shooting.faceLight = gun.AddComponent<Light>();
            shooting.ShootingOrigin = Obj("ShootingOrigin", gun, 0, 0, 0.3f);
            GameObject range = Obj("Range", enemy);
            Box<BoxCollider>(range, 16, 2, 16);
            // The range trigger is given the gun's EnemyShooting to fire.
            range.AddComponent<EnemyShootingAttack>().EnemyShoots = shooting;
        }
        return enemy;
    }

    /// <summary>An inactive level with its StartPoint and an inactive EndPoint 10 units south.</summary>
    static GameObject Level(int number, MyGameManager gm, UIManager uim, float x, float z)
    {
        GameObject level = Obj("Level" + number, null, x, 0, z);
        Obj("StartPoint", level);
        GameObject end = Obj("EndPoint", level, 0, 0, -10);
        Box<BoxCollider>(end, 3, 2, 3);
        var endPoint = end.AddComponent<EndPoint>();
        endPoint.GM = gm;
        endPoint.UIM = uim;
        end.AddComponent<bl_MiniMapItem>();
        // The EndPoint is switched off before the level, so activating the level still leaves the
        // EndPoint hidden until it is enabled on its own.
        end.SetActive(false);
        level.SetActive(false);
        return level;
    }

    static void Marker(GameObject level, string tag, float x, float z)
    {
        // Named with the tag plus Marker and tagged with the tag itself, for example
        // EnemyHandMarker tagged EnemyHand.
        Obj(tag + "Marker", level, x, 0, z).tag = tag;
    }
}
