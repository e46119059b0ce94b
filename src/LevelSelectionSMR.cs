/*
 * Runs the level select screen. Start unlocks the first ten level buttons up to the saved
 * UnlockedLevel. A level press plays a tween, waits, saves CurrentLevel and loads scene 1
 * asynchronously, and shows an interstitial ad. BackBPress blocks further presses until a delayed
 * coroutine clears it.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectionSMR : MonoBehaviour
{

    public GameObject LevelBtnParent;
    GameObject[] LevelButtons;

    int UnlockedLevel;
    AudioSource btnTap;
    public GameObject loadingimage;

    public GameObject MainCamera;
    private GameObject BGSound;
    public GameObject LevelSelectionObj, MainMenuObj, FadeInOut, BackBtn;

    public MainMenuController MMC;

    private AsyncOperation async;
    bool BackBPress;
    // Use this for initialization
    void Start()
    {
        BGSound = GameObject.Find("BGsound");

        if (BGSound)
        {
            BGSound.transform.position = MainCamera.transform.position;
        }

        if (GameObject.Find("BtnTap"))
        {
            btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        }
        UnlockedLevel = PlayerPrefs.GetInt("UnlockedLevel", 1);
        LevelButtons = new GameObject[10];

        // Assumes LevelBtnParent has at least ten children. With UnlockedLevel 3, buttons 0 to 2
        // are interactable and have their first child hidden, and buttons 3 to 9 show it.
        for (int i = 0; i < 10; i++)
        {
            LevelButtons[i] = LevelBtnParent.transform.GetChild(i).gameObject;
            if (i + 1 <= UnlockedLevel)
            {
                LevelBtnParent.transform.GetChild(i).gameObject.GetComponent<UnityEngine.UI.Button>().interactable = true;
                LevelBtnParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                LevelBtnParent.transform.GetChild(i).gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
                LevelBtnParent.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }

    }
    public void StartLoading()
    {
        StartCoroutine("load");
    }

    IEnumerator load()
    {
        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");

        // Always loads build index 1. The chosen level reaches it only through the "CurrentLevel"
        // pref saved beforehand.
        async = Application.LoadLevelAsync(1);
        async.allowSceneActivation = true;

        yield return async;
    }
    public void ActivateScene()
    {

        async.allowSceneActivation = true;

    }
    IEnumerator LoadLevelDelay(int levelno)
    {
        yield return new WaitForSeconds(1f);
        loadingimage.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(2f);
        // Clears the press guard about 3 s after the level button was pressed.
        BackBPress = false;
        PlayerPrefs.SetInt("CurrentLevel", levelno);
        StartCoroutine(load());
        ConsoliAds.Instance.ShowInterstitial(2);
        ConsoliAds.Instance.HideBanner();
    }
    public void LevelSelectBtnPressed(int levelno)
    {
        // Ignores presses while a previous level or back press is still playing its delay.
        if (!BackBPress)
        {
            BackBPress = true;
            MMC.LevelSelectPopUp.GetComponent<TweenPosition>().PlayReverse();
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                btnTap.Play();
            }
            StartCoroutine(LoadLevelDelay(levelno));
        }
    }
    public void BackBtnPressed()
    {
        if (!BackBPress)
        {
            BackBPress = true;
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                btnTap.Play();
            }
            MMC.LevelSelectPopUp.GetComponent<TweenPosition>().PlayReverse();

            StartCoroutine(WaitForLevel());


        }
    }

    /// <summary>
    /// After 1 s it clears the guard and slides the main menu panels, logo, sound button and cross
    /// image back in with their tweens.
    /// </summary>
    IEnumerator WaitForLevel()
    {
        yield return new WaitForSeconds(1f);
        BackBPress = false;
        foreach (GameObject MM in MMC.MMPanel)
        {
            MM.GetComponent<TweenPosition>().PlayForward();
        }
        MMC.LogoUI.GetComponent<TweenPosition>().PlayForward();
        MMC.SoundBtn1.GetComponent<TweenPosition>().PlayForward();
        MMC.CrossRawImage.GetComponent<TweenPosition>().PlayForward();
        ConsoliAds.Instance.ShowInterstitial(0); 
    }

}
