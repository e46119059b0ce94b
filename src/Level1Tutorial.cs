/*
 * Runs the level 1 tutorial as chained coroutines. StartHand fades in and moves a hand pointer and
 * shows the camera-swipe hint. StartTut then highlights two buttons with hints and finally shows
 * the joystick hint and activates the EndPoint. Each hint pauses the game with Time.timeScale 0.
 * WaitForSeconds counts scaled time, so the next wait makes no progress until timeScale is set
 * back to a non-zero value.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Level1Tutorial : MonoBehaviour
{

    public GameObject HintPanel;
    public Text HintText;
    string[] HintPanelText;
    private MyGameManager GM;
    AudioSource btnTap;

    public GameObject[] UIStuff, HandStuff;
    // Use this for initialization
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
        btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
        // Hint indices: 0 and 1 are used by StartTut for UIStuff[0] and UIStuff[1], 2 by the hand
        // step, and 3 by the final step.
        HintPanelText = new string[4];
        HintPanelText[0] = "Use this Buttons: To Punch";
        HintPanelText[1] = "Switch Weapon";
        HintPanelText[2] = "Swipe For Camera View";
        HintPanelText[3] = "Use Joystic to reach Green Circle in Map!";
        StartCoroutine(StartHand(0));
    }

    IEnumerator StartHand(int i)
    {
        // Starts the image at zero alpha, so the later fade to 1 makes it appear gradually.
        HandStuff[i].GetComponent<Image>().CrossFadeAlpha(0,1.0f, false);
        yield return new WaitForSeconds(5f);
        HandStuff[i].SetActive(true);
        HandStuff[i].GetComponent<Image>().CrossFadeAlpha(1.0f, 1.0f, false);
        HandStuff[i].GetComponent<TweenPosition>().PlayForward();
        if (i == 0)
        {
            
            HintText.text = HintPanelText[2];
            HintPanel.SetActive(true);
            Time.timeScale = 0;
        }
        yield return new WaitForSeconds(7f);
        HandStuff[i].GetComponent<TweenPosition>().enabled = false;
        HandStuff[i].SetActive(false);
        i += 1;
        // Stops after index 0, so only HandStuff[0] is shown before the button steps start.
        if (i < 1)
        {
            StartCoroutine(StartHand(i));
        }
        else
        {
            StartCoroutine(StartTut(0));
        }
    }


    IEnumerator StartTut(int i)
    {
        print("Tutorial Started!");
        
        // i = 0 and i = 1 each scale a button and show its hint. i = 2 shows the final hint.
        if (i < 2)
        {
            
            print("Value in i : " + i);
            yield return new WaitForSeconds(5f);
            UIStuff[i].GetComponent<TweenScale>().PlayForward();
            HintText.text = HintPanelText[i];
            HintPanel.SetActive(true);
            Time.timeScale = 0;
            yield return new WaitForSeconds(5f);
            UIStuff[i].GetComponent<TweenScale>().enabled = false;
            i += 1;
            StartCoroutine(StartTut(i));

        }
        else
        {
            HintText.text = HintPanelText[3];
            HintPanel.SetActive(true);
            Time.timeScale = 0;
            // Activates this level's EndPoint, the goal of the joystick hint.
            GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint").gameObject.SetActive(true);
        }
    }
}
