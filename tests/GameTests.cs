/*
 * Drives scene 1 through the shared engine host to check gameplay. Each test loads a level with
 * Game, advances simulated time with Run, fires trigger enter and exit events between colliders,
 * then asserts on the objects the game manager exposes. Timings are checked from both sides: one
 * Run stops just short of an expected moment and a second goes just past it, so each pair brackets
 * when a delayed action fires. Saved preferences such as the unlocked level are read and written
 * through the same store the game uses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level flow, cars, rewarded video and effects, from scene 1.</summary>
public class GameTests : SceneTest
{
    [Fact]
    public void LevelStartShowsTheSavedLevelWithTheHeroAtItsStart()
    {
        // Level 1 is saved before load and maps to the first entry of Levels; the hero used
        // throughout is the second entry of HERO.
        MyGameManager gm = Game(1);
        Assert.True(gm.Levels[0].activeSelf);
        Assert.False(gm.Levels[1].activeSelf);
        // The hero is placed on the active level's StartPoint child, within the 0.01 tolerance of
        // Near, and the minimap follows it.
        Assert.True(Near(gm.Levels[0].transform.FindChild("StartPoint").position, gm.HERO[1].transform.position));
        Assert.Same(gm.HERO[1], gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
    }

    [Fact]
    public void EnemiesSpawnAtMarkersAndTheLastDeathOpensTheExit()
    {
        // Level 2 is loaded first. No enemy exists at 0.9 seconds but all three have spawned by
        // 1.2, so spawning falls in that window.
        Game(2);
        EngineHost.Run(0.9f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MyEnemyAI>());
        EngineHost.Run(0.3f);
        MyEnemyAI[] enemies = UnityEngine.Object.FindObjectsOfType<MyEnemyAI>();
        Assert.Equal(3, enemies.Length);
        // Each enemy stands on the marker object carrying its tag, so one spawns per marker.
        foreach (string tag in new[] { "EnemyHand", "EnemySword", "Boss" })
            Assert.Contains(enemies, e => Near(e.transform.position, GameObject.FindGameObjectWithTag(tag).transform.position));
        // The boss starts at 300 health, and the counter reads killed over total, here 0 of 3.
        Assert.Equal(300, enemies.Single(e => e.tag == "Boss").CurrentHealth);
        Assert.Equal("0 / 3", Find<Generate_Prisoner>().EnemyCounterText.text);

        // Loading level 1 in the same test replaces the scene; this level has two enemies.
        MyGameManager gm = Game(1);
        EngineHost.Run(1.2f);
        enemies = UnityEngine.Object.FindObjectsOfType<MyEnemyAI>();
        // 100 damage kills an ordinary enemy and moves the counter to 1 of 2, while the survivor
        // keeps following the hero.
        enemies[0].EnemyDamage(100);
        Assert.Equal("1 / 2", gm.GP.EnemyCounterText.text);
        Assert.Same(gm.HERO[1], enemies[1].GetComponent<NavAgentMove>().FollowObject);
        // The exit and the car switch stay hidden until the last enemy dies, when the counter
        // reaches 2 of 2.
        GameObject end = gm.Levels[0].transform.FindChild("EndPoint").gameObject;
        Assert.False(end.activeSelf);
        enemies[1].EnemyDamage(100);
        Assert.Equal("2 / 2", gm.GP.EnemyCounterText.text);
        Assert.True(end.activeSelf);
        Assert.True(gm.Levels[0].transform.FindChild("SwitchtoCar").gameObject.activeSelf);
    }

    [Fact]
    public void EndPointFreezesTheHeroShowsSuccessAndUnlocksTheNextLevel()
    {
        MyGameManager gm = Game(1);
        GameObject hero = gm.HERO[1], end = gm.Levels[0].transform.FindChild("EndPoint").gameObject;
        end.SetActive(true);
        // Entering the exit disables its collider at once, so a second entry cannot start the
        // sequence again.
        EngineHost.Enter(Body(hero), Body(end));
        Assert.False(Body(end).enabled);
        // By 1.1 seconds the hero is frozen: joystick input over the next 0.2 seconds neither
        // moves nor turns it.
        EngineHost.Run(1.1f);
        Vector3 place = hero.transform.position;
        Quaternion facing = hero.transform.rotation;
        EngineHost.Joystick(1, 0);
        EngineHost.Run(0.2f);
        Assert.True(Near(place, hero.transform.position));
        Assert.Equal(facing, hero.transform.rotation);
        Assert.False(gm.UIM.LevelSuccessPanel.activeSelf);
        // The success panel replaces the play canvas between 1.3 and 1.6 seconds after entry, and
        // finishing level 1 saves 2 as the unlocked level.
        EngineHost.Run(0.3f);
        Assert.True(end.GetComponent<bl_MiniMapItem>().IconDestroyed);
        Assert.True(gm.UIM.LevelSuccessPanel.activeSelf);
        Assert.False(gm.UIM.PlayCanvas.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));

        // The unlocked level only rises: with 5 already saved, succeeding again on level 1 leaves
        // it at 5.
        PlayerPrefs.SetInt("UnlockedLevel", 5);
        gm.UIM.ShowLevelSuccess();
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevel"));

        gm.UIM.MainMenuBtn();
        // Two frames let the menu scene load and run its first frame. It opens level selection
        // straight away, and the fifth button is enabled because 5 is saved as unlocked.
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(Find<MainMenuController>().LevelSelectPopUp.GetComponent<TweenPosition>().enabled);
        Assert.True(Find<LevelSelectionSMR>().LevelBtnParent.transform.GetChild(4).GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void AVehicleEnteringTheEndPointIsMadeKinematic()
    {
        MyGameManager gm = Game(1);
        GameObject car = gm.CityCars[0], end = gm.Levels[0].transform.FindChild("EndPoint").gameObject;
        end.SetActive(true);
        // The rigidbody is made dynamic first, so the assertion shows that the exit itself set it
        // back to kinematic.
        car.GetComponent<Rigidbody>().isKinematic = false;
        EngineHost.Enter(Body(car), Body(end));
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void HintPausesWithItsTextUntilOk()
    {
        MyGameManager gm = Game(1);
        GameObject hint = gm.Levels[0].transform.FindChild("Hint").gameObject;
        var hintManager = hint.GetComponent<HintManager>();
        // Touching the hint plays the tap sound, removes its minimap icon and shows its text in
        // the panel.
        EngineHost.Enter(Body(gm.HERO[1]), Body(hint));
        Assert.True(hintManager.btnTap.isPlaying);
        Assert.True(hint.GetComponent<bl_MiniMapItem>().IconDestroyed);
        Assert.True(hintManager.HintPanel.activeSelf);
        Assert.Equal(hintManager.HintText, hintManager.HintPanelText.text);
        Assert.False(hintManager.HintRotator.activeSelf);
        // While the panel is open, two seconds pass with no enemy spawning, and the hint object is
        // still alive.
        EngineHost.Run(2);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MyEnemyAI>());
        Assert.True(hint);

        // OK is pressed on the game manager's own HintManager, not the hint's. It hides the panel
        // and restores time scale 1; the hint is then destroyed within 1.1 seconds and enemies
        // spawn.
        gm.GetComponent<HintManager>().HintOKButtonPressed();
        Assert.False(hintManager.HintPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        EngineHost.Run(1.1f);
        Assert.False(hint);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<MyEnemyAI>());
    }

    [Fact]
    public void Level1TutorialShowsHandThenButtonHintsThenTheExit()
    {
        MyGameManager gm = Game(1);
        var tutorial = Find<Level1Tutorial>();
        var ok = gm.GetComponent<HintManager>();
        GameObject hand = tutorial.HandStuff[0];
        // The swipe hint appears between 4.8 and 5.1 seconds and pauses the game at time scale 0
        // until OK.
        EngineHost.Run(4.8f);
        Assert.False(hand.activeSelf);
        EngineHost.Run(0.3f);
        Assert.True(hand.activeSelf);
        Assert.True(hand.GetComponent<TweenPosition>().enabled);
        Assert.Equal("Swipe For Camera View", tutorial.HintText.text);
        Assert.Equal(0, Time.timeScale);
        ok.HintOKButtonPressed();
        EngineHost.Run(1.1f);
        // The hand image stays fully opaque for a second after OK.
        Assert.Equal(1, hand.GetComponent<UnityEngine.UI.Image>().canvasRenderer.GetAlpha());

        // About eleven seconds later the hand is gone, and the punch hint pauses the game again
        // while pulsing the first button.
        EngineHost.Run(11.1f);
        Assert.False(hand.activeSelf);
        Assert.Equal("Use this Buttons: To Punch", tutorial.HintText.text);
        Assert.True(tutorial.UIStuff[0].GetComponent<TweenScale>().enabled);
        Assert.Equal(0, Time.timeScale);
        ok.HintOKButtonPressed();
        // Ten seconds after that OK, the weapon-switch hint pulses the second button.
        EngineHost.Run(10.1f);
        Assert.Equal("Switch Weapon", tutorial.HintText.text);
        Assert.True(tutorial.UIStuff[1].GetComponent<TweenScale>().enabled);
        ok.HintOKButtonPressed();
        GameObject end = gm.Levels[0].transform.FindChild("EndPoint").gameObject;
        // The final hint and the exit arrive between 4.9 and 5.1 seconds after the last OK.
        EngineHost.Run(4.9f);
        Assert.False(end.activeSelf);
        EngineHost.Run(0.2f);
        Assert.Equal("Use Joystic to reach Green Circle in Map!", tutorial.HintText.text);
        Assert.True(end.activeSelf);
    }

    [Fact]
    public void RestAreaShowsItsMessageOnEveryThirdEntry()
    {
        MyGameManager gm = Game(1);
        Collider hero = Body(gm.HERO[1]), area = Child(gm.Levels[0], "RestArea");
        var rest = area.GetComponent<GameRestArea>();
        // Two rounds show that the entry count restarts after each message. Entries one and two
        // stay silent; the third shows the message, which hides again within 2.1 seconds.
        for (int round = 0; round < 2; round++)
        {
            for (int i = 0; i < 2; i++)
            {
                EngineHost.Enter(hero, area);
                EngineHost.Exit(hero, area);
                Assert.False(rest.MessageUI.activeSelf);
            }
            EngineHost.Enter(hero, area);
            Assert.True(rest.MessageUI.activeSelf);
            Assert.Equal("AREA UNAVAILABLE/LOCKED!", rest.MessageText.text);
            EngineHost.Run(2.1f);
            Assert.False(rest.MessageUI.activeSelf);
            EngineHost.Exit(hero, area);
        }
    }

    [Fact]
    public void CarIsEnteredAndLeftThroughItsDoor()
    {
        MyGameManager gm = Game(1);
        GameObject car = gm.CityCars[0];
        // The car's door trigger is its ChangePlayer child. Entering it records car index 0 as the
        // current car and shows the door button.
        Collider hero = Body(gm.HERO[1]), door = Child(car, "ChangePlayer");
        GameObject doorButton = door.GetComponent<ChangePlayer>().DoorBtn;
        EngineHost.Enter(hero, door);
        Assert.True(doorButton.activeSelf);
        Assert.Equal(0, gm.CarNum);
        Assert.Same(car, gm.CurrentCar);
        // At speed 6 the door button hides within 1.1 seconds and returns about a second after the
        // car stops; leaving the trigger hides it at once.
        car.GetComponent<Rigidbody>().velocity = new Vector3(6, 0, 0);
        EngineHost.Run(1.1f);
        Assert.False(doorButton.activeSelf);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        EngineHost.Run(1);
        Assert.True(doorButton.activeSelf);
        EngineHost.Exit(hero, door);
        Assert.False(doorButton.activeSelf);

        // ChangePC toggles. The first call fades the screen and, by 0.6 seconds, puts the player
        // in the car, hiding the other hero objects and setting the hero's speed to 0.
        gm.ChangePC();
        Assert.True(gm.FadeInImg.activeSelf);
        EngineHost.Run(0.6f);
        Assert.True(gm.MYCAR.All(o => o.activeSelf));
        Assert.Equal(0, GameObject.Find("Vehicle Manager").GetComponent<EVP.VehicleManager>().selectedVehicle);
        Assert.Same(car, gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
        Assert.False(gm.HERO[0].activeSelf || gm.HERO[2].activeSelf || gm.HeroRender.activeSelf);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(car.GetComponent<EVP.VehicleController>().enabled && car.GetComponent<EVP.VehicleAudio>().enabled);
        Assert.False(car.GetComponent<bl_MiniMapItem>().IconShown);
        Assert.Equal(0, gm.HERO[1].GetComponent<HeroCtrl>().moveSpeed);
        Assert.False(gm.CarStart.isPlaying);
        // The engine start sound begins only between 0.6 and 1.3 seconds after the switch.
        EngineHost.Run(0.7f);
        Assert.True(gm.CarStart.isPlaying);

        // The second call reverses the switch: it drops the hero at the car's StartPoint with
        // speed 1.6 and makes the car kinematic with its controller and audio off.
        gm.ChangePC();
        EngineHost.Run(0.6f);
        Assert.True(Near(car.transform.FindChild("StartPoint").position, gm.HERO[1].transform.position));
        Assert.Equal(1.6f, gm.HERO[1].GetComponent<HeroCtrl>().moveSpeed);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(car.GetComponent<EVP.VehicleController>().enabled || car.GetComponent<EVP.VehicleAudio>().enabled);
        Assert.True(car.GetComponent<bl_MiniMapItem>().IconShown);
        Assert.Same(gm.HERO[1], gm.MiniMap.GetComponent<bl_MiniMap>().m_Target);
        Assert.True(gm.HERO[0].activeSelf && gm.HERO[2].activeSelf);

        gm.ActivateCityCars(false);
        Assert.False(car.activeSelf);
        gm.ActivateCityCars(true);
        Assert.True(car.activeSelf);
    }

    [Fact]
    public void WatchedRewardedVideoRevivesTheHero()
    {
        MyGameManager gm = Game(1);
        // With no video available the text shows a network message, then reverts to its prompt
        // within 1.1 seconds.
        gm.ShowRewardedVideo();
        Assert.Equal("Network Problem!", gm.RewardedVideoText.text);
        EngineHost.Run(1.1f);
        Assert.Equal("Continue by Watching Video", gm.RewardedVideoText.text);

        var health = gm.HERO[1].GetComponent<PlayerHealth>();
        // 100 damage kills the hero. The video reward callback with argument 6 then revives it at
        // 50 health and speed 2.5 and restores the play canvas.
        health.TakeDamage(100);
        EngineHost.Run(1.1f);
        new GameObject("ConsoliAds").AddComponent<ConsoliAds>().ShowRewardedVideo(6);
        Assert.Equal(50, health.CurrentHealth);
        Assert.False(health.Herodie);
        Assert.False(gm.HERO[1].GetComponent<Animator>().GetBool("PersonDead"));
        Assert.Equal(2.5f, gm.HERO[1].GetComponent<HeroCtrl>().moveSpeed);
        Assert.True(gm.UIM.PlayCanvas.activeSelf);
        // Within 1.1 seconds the fail panel is back at its tween's from position and the
        // bonus-life hint is shown.
        EngineHost.Run(1.1f);
        Assert.True(Near(gm.UIM.LevelFailPanel.GetComponent<TweenPosition>().from, gm.UIM.LevelFailPanel.transform.position));
        var reward = gm.UIM.GetComponent<RewardScript>();
        Assert.True(reward.HintPanel.activeSelf);
        Assert.Equal("You got Bonus Life", reward.HintText.text);
    }

    [Fact]
    public void CollectMoneyAddsAHundred()
    {
        MyGameManager gm = Game(1);
        // Each call adds 100, so two calls give 200.
        gm.CollectMoney();
        gm.CollectMoney();
        Assert.Equal(200, gm.collectedMoney);
    }

    [Fact]
    public void ScreenFadesRiseAndFall()
    {
        MyGameManager gm = Game(1);
        var image = gm.FadeInImg.GetComponent<UnityEngine.UI.Image>();
        // Once activated, the fade image starts at alpha 0, reaches 1 by 0.7 seconds, is partly
        // faded at 1.2 and switches itself off by 1.5.
        gm.FadeInImg.SetActive(true);
        Assert.Equal(0, image.canvasRenderer.GetAlpha());
        EngineHost.Run(0.7f);
        Assert.Equal(1, image.canvasRenderer.GetAlpha());
        EngineHost.Run(0.5f);
        Assert.InRange(image.canvasRenderer.GetAlpha(), 0.1f, 0.9f);
        EngineHost.Run(0.3f);
        Assert.False(gm.FadeInImg.activeSelf);

        var pain = new GameObject("Pain");
        var fade = pain.AddComponent<PainFade>();
        fade.painFadeObj = pain;
        var texture = new Texture2D(1, 1);
        // Fading a colour of alpha 0.8 over 1 second writes the colour into the texture. Halfway
        // through, the alpha is 0.4, compared to one decimal, and the object is destroyed just
        // after the duration ends.
        fade.FadeIn(new Color(1, 0, 0, 0.8f), texture, 1f);
        Assert.Equal(1, texture.GetPixel(0, 0).r);
        EngineHost.Run(0.5f);
        Assert.Equal(0.4f, pain.GetComponent<GUITexture>().color.a, 1);
        EngineHost.Run(0.6f);
        Assert.False(pain);
    }
}
