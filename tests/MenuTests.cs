/*
 * Loads scene 0 through Menu and checks the main menu and level selection: sound toggling and its
 * saved setting, the tweened slide between menu and level list, outside links, the exit popup and
 * loading a chosen level. Ad requests, opened links and the exit log are observed as console lines
 * captured with Printed. Static and saved state carries across reloads within a test, which is how
 * the sound and level-select flags are checked on a second load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and level selection, from scene 0.</summary>
public class MenuTests : SceneTest
{
    [Fact]
    public void SoundSettingIsSavedShownAndToggled()
    {
        MainMenuController menu = Menu();
        GameObject music = menu.BGMusic;
        Image icon = menu.SoundButton.GetComponent<Image>();
        // With the saved sound setting at 1, the button shows the On sprite.
        Assert.Same(menu.On, icon.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));

        // Each call flips the setting, swaps the sprite, and stops or starts both the passed music
        // and the menu's click source.
        menu.SoundBtn(music);
        Assert.Same(menu.Off, icon.sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.False(music.GetComponent<AudioSource>().isPlaying);
        Assert.False(menu.GetComponent<AudioSource>().isPlaying);

        menu.SoundBtn(music);
        Assert.Same(menu.On, icon.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);

        // With sound on the music is kept across loads; with 0 saved the new menu drops its own.
        PlayerPrefs.SetInt("Sound", 0);
        menu = Menu();
        Assert.True(music);
        Assert.Same(menu.Off, menu.SoundButton.GetComponent<Image>().sprite);
        Assert.False(menu.BGMusic);
    }

    [Fact]
    public void PlaySlidesTheMenuOutAndLevelSelectionIn()
    {
        MainMenuController menu = Menu();
        GameObject playButton = Find<SoundOnAwake>().PlayButtons[0];
        // The first play button has slid to the origin after one second.
        EngineHost.Run(1);
        Assert.True(Near(Vector3.zero, playButton.transform.position));

        TweenPosition popup = menu.LevelSelectPopUp.GetComponent<TweenPosition>();
        string printed = Printed(() =>
        {
            menu.PlayButton();
            // The level list starts sliding in between 0.9 and 1.2 seconds after Play.
            EngineHost.Run(0.9f);
            Assert.False(popup.enabled);
            EngineHost.Run(0.3f);
            Assert.True(popup.enabled);
            EngineHost.Run(0.9f);
        });
        Assert.DoesNotContain("Ad: interstitial 1", printed);
        // The interstitial and banner requests are printed between 2.1 and 2.3 seconds, by which
        // time the menu panels, logo and sound button sit at their tweens' from positions.
        printed = Printed(() => EngineHost.Run(0.2f));
        Assert.Contains("Ad: interstitial 1", printed);
        Assert.Contains("Ad: banner 1", printed);
        foreach (GameObject panel in menu.MMPanel.Append(menu.LogoUI).Append(menu.SoundBtn1))
            Assert.True(Near(panel.GetComponent<TweenPosition>().from, panel.transform.position));
        Assert.True(Near(popup.to, menu.LevelSelectPopUp.transform.position));

        // Back from the game: level selection opens at once.
        MainMenuController.LevelSelect = true;
        // The next menu load clears the static LevelSelect flag and opens the level list at once,
        // while the menu panels are still mid-tween.
        menu = Menu();
        Assert.False(MainMenuController.LevelSelect);
        Assert.True(menu.LevelSelectPopUp.GetComponent<TweenPosition>().enabled);
        Assert.True(menu.MMPanel[0].GetComponent<TweenPosition>().tweenFactor < 1);
    }

    [Fact]
    public void OutsidePagesOpenWithAClickOnlyWhileSoundIsOn()
    {
        MainMenuController menu = Menu();
        AudioSource click = menu.GetComponent<AudioSource>();
        string printed = Printed(() => { menu.More(); menu.Rate(); menu.PPBTn(); });
        // More, Rate and the privacy button each open a distinct http link, three in all, and play
        // the click while sound is on.
        Assert.Equal(3, printed.Split('\n').Where(l => l.StartsWith("OpenURL: http")).Distinct().Count());
        Assert.True(click.isPlaying);

        click.Stop();
        PlayerPrefs.SetInt("Sound", 0);
        // With sound saved as 0, the link still opens but no click plays.
        printed = Printed(() => menu.Rate());
        Assert.Contains("OpenURL: ", printed);
        Assert.False(click.isPlaying);
    }

    [Fact]
    public void ExitAsksThenQuitsLoggingThePlayTime()
    {
        MainMenuController menu = Menu();
        // The popup argument shows the exit popup and requests interstitial 8. An unknown argument
        // leaves the popup open, and No closes it.
        Assert.Contains("Ad: interstitial 8", Printed(() => menu.AppExitClicked("popup")));
        Assert.True(menu.appExitPopUp.activeSelf);
        menu.AppExitClicked("Maybe");
        Assert.True(menu.appExitPopUp.activeSelf);
        menu.AppExitClicked("No");
        Assert.False(menu.appExitPopUp.activeSelf);

        EngineHost.Run(1);
        // After one second of run time, Yes logs the play time in seconds.
        Assert.Contains("Application ending after 1", Printed(() => menu.AppExitClicked("Yes")));
    }

    [Fact]
    public void LevelSelectionOpensUnlockedLevelsAndLoadsTheChosenOne()
    {
        Menu();
        Transform buttons = Find<LevelSelectionSMR>().LevelBtnParent.transform;
        Assert.True(buttons.GetChild(0).GetComponent<Button>().interactable);
        Assert.False(buttons.GetChild(1).GetComponent<Button>().interactable);

        // With 3 unlocked, buttons 0 to 2 are enabled and buttons 3 to 9 show their first child.
        PlayerPrefs.SetInt("UnlockedLevel", 3);
        Menu();
        var selection = Find<LevelSelectionSMR>();
        buttons = selection.LevelBtnParent.transform;
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(i < 3, buttons.GetChild(i).GetComponent<Button>().interactable);
            Assert.Equal(i >= 3, buttons.GetChild(i).GetChild(0).gameObject.activeSelf);
        }

        // Pressing 2 and then 3 ends with 2 saved as the current level.
        selection.LevelSelectBtnPressed(2);
        selection.LevelSelectBtnPressed(3);
        Assert.True(selection.MMC.LevelSelectPopUp.GetComponent<TweenPosition>().enabled);
        Assert.True(GameObject.Find("BtnTap").GetComponent<AudioSource>().isPlaying);
        // Within 1.1 seconds the list slides away, the tap sounds and the loading image tweens in.
        // Two more seconds request an interstitial, hide the banner and load scene 1 on the second
        // level, where the car door is hidden.
        EngineHost.Run(1.1f);
        Assert.True(selection.loadingimage.GetComponent<TweenPosition>().enabled);
        string printed = Printed(() => EngineHost.Run(2));
        Assert.Contains("Ad: interstitial 2", printed);
        Assert.Contains("Ad: banner hidden", printed);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        var gm = Find<MyGameManager>();
        Assert.True(gm.Levels[1].activeSelf);
        Assert.False(gm.CityCars[0].transform.FindChild("ChangePlayer").gameObject.activeSelf);
    }

    [Fact]
    public void BackBringsTheMenuBackASecondLater()
    {
        MainMenuController menu = Menu();
        menu.PlayButton();
        // Back is pressed after the level list has settled, and the menu items start returning
        // between 0.9 and 1.1 seconds later.
        EngineHost.Run(2.5f);
        Find<LevelSelectionSMR>().BackBtnPressed();
        EngineHost.Run(0.9f);
        Assert.False(menu.CrossRawImage.GetComponent<TweenPosition>().enabled);
        EngineHost.Run(0.2f);
        foreach (GameObject item in menu.MMPanel.Append(menu.LogoUI).Append(menu.SoundBtn1).Append(menu.CrossRawImage))
            Assert.True(item.GetComponent<TweenPosition>().enabled);
    }
}
