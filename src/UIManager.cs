using UnityEngine;

/// <summary>
/// Shows the level fail and success panels, switches the play controls and pauses the game.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Needs a TweenPosition: played forward to show the panel, back by RewardScript on a revive.
    /// </summary>
    public GameObject LevelFailPanel;
    public GameObject LevelSuccessPanel;
    public GameObject PlayCanvas;

    // Set while the pause button holds the game; enemy gunmen do not shoot then.
    public bool PauseFlag;

    public void ShowLevelFail()
    {
        LevelFailPanel.GetComponent<TweenPosition>().PlayForward();
        TurnOnOffCanvas(false);
    }

    /// <summary>
    /// Opens the next level in level selection, never closing one that is already open.
    /// </summary>
    public void ShowLevelSuccess()
    {
        LevelSuccessPanel.SetActive(true);
        int nextLevel = PlayerPrefs.GetInt("CurrentLevel") + 1;
        if (nextLevel > PlayerPrefs.GetInt("UnlockedLevel", 1))
        {
            PlayerPrefs.SetInt("UnlockedLevel", nextLevel);
        }
    }

    public void TurnOnOffCanvas(bool isOn)
    {
        PlayCanvas.SetActive(isOn);
    }

    public void PauseBtn()
    {
        PauseFlag = true;
        Time.timeScale = 0;
    }

    public void ResumeBtn()
    {
        PauseFlag = false;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Back to the menu from the success or fail panel; the menu then opens on level selection.
    /// </summary>
    public void MainMenuBtn()
    {
        MainMenuController.LevelSelect = true;
        Application.LoadLevelAsync(0);
    }
}
