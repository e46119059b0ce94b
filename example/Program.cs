/*
 * Runs the game from start to finish with no player. It registers builders for scene 0 and scene
 * 1, loads the menu, and presses Play and then level 1. It punches the first living enemy until
 * all are counted dead or the hero dies, then steers the hero onto the EndPoint and goes back to
 * the menu. Play advances frames and dismisses hints on the way. The process exits with 0 only
 * when exactly two level buttons are interactable at the end.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part: registers the two scenes, then plays as a user would. Play, level 1, punch
/// every enemy, walk into the EndPoint, back to the menu, which opens on level selection.
/// </summary>
public static class Program
{
    static MyGameManager gm;

    /// <summary>Steps the frames of the given time, pressing OK whenever a hint pauses the game.</summary>
    static void Play(float seconds)
    {
        // Runs 30 frames per second of play, so 3.5 s gives 105 frames and 1/30 s gives one.
        for (int i = 0; i < Math.Round(seconds * 30); i++)
        {
            // gm stays null while the menu runs, so hints are only looked for in the game scene.
            if (gm && gm.UIM.transform.FindChild("HintPanel").gameObject.activeSelf)
                gm.GetComponent<HintManager>().HintOKButtonPressed();
            EngineHost.Step();
        }
    }

    public static int Main()
    {
        EngineHost.Register(0, Scenes.Menu);
        EngineHost.Register(1, Scenes.Game);
        EngineHost.Load(0);
        Play(1);
        UnityEngine.Object.FindObjectOfType<MainMenuController>().PlayButton();
        Play(3);
        UnityEngine.Object.FindObjectOfType<LevelSelectionSMR>().LevelSelectBtnPressed(1);
        Play(3.5f);

        gm = UnityEngine.Object.FindObjectOfType<MyGameManager>();
        GameObject hero = gm.HERO[1];
        Play(1.5f);
        // Each pass targets the first living enemy, holds the right fist against it and waits 0.8
        // s.
        while (gm.GP.DeadCount < gm.GP.prisonersCount && !hero.GetComponent<PlayerHealth>().Herodie)
        {
            MyEnemyAI enemy = UnityEngine.Object.FindObjectsOfType<MyEnemyAI>().First(e => !e.isDead);
            hero.GetComponent<IsHittingScript>().isHittingtrue();
            EngineHost.Stay(gm.HERO[2].GetComponent<Collider>(), enemy.GetComponent<Collider>());
            Play(0.8f);
        }

        GameObject end = gm.Levels[0].transform.FindChild("EndPoint").gameObject;
        // Steers for at most 600 frames (20 s), re-aiming each frame until the hero is within 0.5
        // units; x and z become the Horizontal and Vertical axes.
        for (int i = 0; i < 600 && Vector3.Distance(hero.transform.position, end.transform.position) > 0.5f; i++)
        {
            Vector3 way = (end.transform.position - hero.transform.position).normalized;
            EngineHost.Joystick(way.x, way.z);
            Play(1f / 30);
        }
        EngineHost.Joystick(0, 0);
        EngineHost.Enter(hero.GetComponent<Collider>(), end.GetComponent<Collider>());
        Play(2);

        // Read before MainMenuBtn, since the load it schedules destroys the game objects on the
        // next frame.
        string counter = gm.GP.EnemyCounterText.text;
        string result = gm.UIM.LevelSuccessPanel.activeSelf ? "cleared" : "failed";
        gm.UIM.MainMenuBtn();
        gm = null;
        Play(1);

        Transform buttons = UnityEngine.Object.FindObjectOfType<LevelSelectionSMR>().LevelBtnParent.transform;
        int open = Enumerable.Range(0, buttons.childCount).Count(i => buttons.GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable);
        Console.WriteLine($"Enemies {counter}, level 1 {result}, levels open: {open}");
        return open == 2 ? 0 : 1;
    }
}
