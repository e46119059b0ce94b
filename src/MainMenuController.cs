/*
 * Drives the main menu: on start it either slides the menu out and the level-selection popup in,
 * when the static LevelSelect flag is set, or shows an interstitial ad, then applies the saved
 * sound setting to the button sprite and the background music. The sound state is kept only in
 * PlayerPrefs under "Sound", defaulting to 1 (on), and every button handler reads it to decide
 * whether to play the click source on this object. PlayButton hides the menu and then relies on
 * the WaitForPlay coroutine to open level selection and show ads on a timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ConsoliDLL;



public class MainMenuController : MonoBehaviour
{

    /// <summary>
    /// Each element must carry a TweenPosition, since playing it in reverse is how the panels are
    /// hidden in Start and PlayButton.
    /// </summary>
    public GameObject[] MMPanel; // front,top,bottom //SObj,FObj,UObj
    public Sprite On;
    public Sprite Off;
    public GameObject SoundButton;
    public GameObject BGMusic;
    public AudioSource btnclick;
    public GameObject LevelSelectionObj;
    public GameObject MainMenuObj;
    public GameObject FadeInOut;
    public GameObject LevelSelectPopUp;
    public GameObject LogoUI;
    public GameObject SoundBtn1;
    public GameObject CrossRawImage;
    public GameObject appExitPopUp;
   
    // if comes from otehr controller then no need to play main meun animation directly  show level selection
    public static bool LevelSelect = false;
    void Start()
    {

        // LevelSelect is static, so it keeps its value across scene loads; it is reset here so the
        // next menu load plays the normal path.
        if (LevelSelect)
        {
            for (int i = 0; i < MMPanel.Length; i++)
            {
                MMPanel[i].GetComponent<TweenPosition>().PlayReverse();
            }
            LogoUI.GetComponent<TweenPosition>().PlayReverse();
            SoundBtn1.GetComponent<TweenPosition>().PlayReverse();
			LevelSelectPopUp.GetComponent<TweenPosition> ().PlayForward ();
            LevelSelect = false;
        }
        else
        {
            if (ConsoliAds.Instance)
                ConsoliAds.Instance.ShowInterstitial(0);
        }

        ////--------------------Sound On-Off----//
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            // Writes the default back, so a first run stores 1 explicitly instead of relying on
            // the GetInt fallback.
            PlayerPrefs.SetInt("Sound", 1);
            SoundButton.GetComponent<Image>().sprite = On;
           
                print(PlayerPrefs.GetInt("Sound") + "This is SoundStat");
                // Keeping BGMusic alive across scene loads lets the music carry on into the next
                // scene; with sound off it is destroyed instead.
                DontDestroyOnLoad(BGMusic);
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = Off;
            PlayerPrefs.SetInt("Sound", 0);
           
                print(PlayerPrefs.GetInt("Sound") + "This is SoundStat");
                Destroy(BGMusic);
        }
        ////--------------------Sound On-Off----//
		if(ConsoliAds.Instance)
                ConsoliAds.Instance.ShowBanner(1);

    }
    //--Sound On-off ---//
    public void SoundBtn(GameObject SOBJ)
    {
        // A stored 1 becomes 0 and stops SOBJ's audio; any other value becomes 1, plays the click
        // and restarts SOBJ's audio.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
           
            print("Sound on");
            SoundButton.GetComponent<Image>().sprite = Off;
            PlayerPrefs.SetInt("Sound", 0);
            SOBJ.GetComponent<AudioSource>().Stop();
            
                print(PlayerPrefs.GetInt("Sound") + "This is SoundStat");

                DontDestroyOnLoad(BGMusic);

        }
        else
        {
            print("Sound off");
            this.gameObject.GetComponent<AudioSource>().Play();
            SoundButton.GetComponent<Image>().sprite = On;
            PlayerPrefs.SetInt("Sound", 1);
            SOBJ.GetComponent<AudioSource>().Play();
        }
      
    }

    //---Sond on off ---//




    public void PlayButton()
    {
        // Runs the same hide sequence as the LevelSelect branch of Start, but the popup opens
        // later, from WaitForPlay.
        for (int i = 0; i < MMPanel.Length; i++)
        {
            MMPanel[i].GetComponent<TweenPosition>().PlayReverse();
        }
        LogoUI.GetComponent<TweenPosition>().PlayReverse();
        SoundBtn1.GetComponent<TweenPosition>().PlayReverse();
		StartCoroutine (WaitForPlay());
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
			this.gameObject.GetComponent<AudioSource> ().Play ();
            DontDestroyOnLoad(BGMusic);
            print("Dont Destroy BG MUSIC ON LOAD!");
        }
        else
        {
            print("Destroy BG MUSIC ON LOAD!");
        }

    }


    /// <summary>
    /// Waits 1 second for the panel tweens, opens the popup, then waits 1.2 seconds more, 2.2 in
    /// total, before showing the ads.
    /// </summary>
    IEnumerator WaitForPlay()
	{
        yield return new WaitForSeconds(1f);
        LevelSelectPopUp.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1.2f);
		ConsoliAds.Instance.ShowInterstitial(1);
		ConsoliAds.Instance.ShowBanner(1);
    }


    public void More()
    {
        // The click sound plays only when the stored value is exactly 1; Rate and PPBTn follow the
        // same pattern before opening their pages.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
    {
			this.gameObject.GetComponent<AudioSource>().Play();
	}
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }

    public void Rate()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
    {
			this.gameObject.GetComponent<AudioSource>().Play();
	}
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.mafianights");

    }


    public void PPBTn()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
    {
			this.gameObject.GetComponent<AudioSource>().Play();
	}

        Application.OpenURL("http://www.examplegames.example/privacy.html");
    }



	void OnApplicationQuit()
	{
		// Time.time here is the number of seconds since startup, reported through the ad library
		// when the app quits.
		ConsoliAds.Instance.LogScreen("GangsterKillTHeft :Application ending after " + Time.time + " seconds");
	}

    #region ExitApp

    /// <summary>
    /// senderParam is the string set on the calling button: "popup" shows an interstitial and opens
    /// the exit dialog, "Yes" quits, "No" closes the dialog, and any other value does nothing.
    /// </summary>
    public void AppExitClicked(string senderParam)
    {
        switch (senderParam)
        {
            case "popup":
                if (ConsoliAds.Instance)
                    ConsoliAds.Instance.ShowInterstitial(8);
                appExitPopUp.SetActive(true);
                break;
            case "Yes":
                Application.Quit();
                break;
            case "No":
                appExitPopUp.SetActive(false);
                break;
            default:
                break;
        }
    }
    #endregion
}
