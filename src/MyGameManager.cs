/*
 * Sets up the current level and switches the player between the hero on foot and a car. Awake
 * reads CurrentLevel from PlayerPrefs and enables Levels[CurrentLevel - 1]. Start runs next: it
 * finds the vehicle manager, sets the background volume, hides the banner ad, and for levels 1 to
 * 10 places and enables the hero. ChangePC shows a fade image, then SetChanging swaps hero and car
 * half a second later; MYCAR[1].activeSelf decides which way the swap goes. The class also counts
 * money and runs the rewarded video prompt, doing a network check first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Net;

public class MyGameManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Start by looking up the object named "Vehicle Manager". ActivateCar(true)
    /// depends on it.
    /// </summary>
    private EVP.VehicleManager VM;

    public UIManager UIM;
    public GameObject[] HERO;
    public GameObject[] MYCAR;
    public GameObject[] CityCars;
    public int CurrentLevel;
    public int CarNum;

    Transform StartPoint, CarPoint;
    public GameObject[] Levels;
    public Text RewardedVideoText;

    public int collectedMoney;
    public int totalMoney;
    public int killCount;
    public Animator anim;
    public GameObject MiniMap;
    public GameObject CurrentCar;
    public GameObject FadeInImg;
    public GameObject HeroRender;
    public AudioSource CarStart;
    public Generate_Prisoner GP;
    public bool CarActivated;

    public GameObject RewardedVideoObject;

    public static bool AdFailRewarded = true;


    public void CollectMoney()
    {
        // Each pickup adds 100, so three pickups give 300.
        collectedMoney = collectedMoney + 100;
    }

    public void ActivateHero(bool isActive)
    {
        // Every HERO entry is toggled. HERO[1] is the one that gets positioned and followed by the
        // minimap.
        for (int i = 0; i < HERO.Length; i++)
        {
            HERO[i].SetActive(isActive);
        }

        // The hero is moved to the level start only when no car is assigned. StartPoint must
        // already be set by GetStartPoints, as Start does before each call.
        if (isActive && CurrentCar == null)
        {
            HERO[1].transform.position = StartPoint.position; // Set The Hero position to the start point for the new level
            HERO[1].transform.rotation = StartPoint.rotation;
        }

        if (isActive)
        {
            MiniMap.GetComponent<bl_MiniMap>().m_Target = HERO[1];
        }
    }

    public void ActivateCityCars(bool isActive)
    {
        for (int i = 0; i < CityCars.Length; i++)
        {
            CityCars[i].SetActive(isActive);
        }
        print("All the Cars are now: " + isActive);
    }

    public void ActivateCar(bool isActive)
    {
        for (int i = 0; i < MYCAR.Length; i++)
        {
            MYCAR[i].SetActive(isActive);
        }

        // The same CarNum picks the vehicle in VM and the CityCars entry that the minimap follows.
        if (isActive && CurrentCar.gameObject != null)
        {
            VM.SelectVehicle(CarNum);
            MiniMap.GetComponent<bl_MiniMap>().m_Target = CityCars[CarNum];
        }
    }

    /// <summary>
    /// Levels is 0-based while CurrentLevel starts at 1, so level 3 reads Levels[2]. If there is no
    /// "StartPoint" child, StartPoint keeps its previous value.
    /// </summary>
    void GetStartPoints()
    {
        if (Levels[CurrentLevel - 1].transform.FindChild("StartPoint"))
        {
            StartPoint = Levels[CurrentLevel - 1].transform.FindChild("StartPoint");
        }
    }


    // Use this for initialization
    void Start ()
    {
        VM = GameObject.Find("Vehicle Manager").GetComponent<EVP.VehicleManager>();

        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            print("Music is ON!");
            if (GameObject.Find("SoundBG"))
            {
                GameObject.Find("SoundBG").GetComponent<AudioSource>().volume = 0.5F;
            }
        }

        if (ConsoliAds.Instance)
        {
            ConsoliAds.Instance.HideBanner();
        }

        // Levels 1 to 10 all run the same two steps. Level 2 also hides the "ChangePlayer" child
        // of the first city car. Any other level value skips hero activation.
        if (CurrentLevel == 1)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 2)
        {
            GetStartPoints();
            CityCars[0].transform.FindChild("ChangePlayer").gameObject.SetActive(false);
            ActivateHero(true);
        }

        if (CurrentLevel == 3)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 4)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 5)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 6)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 7)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 8)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 9)
        {
            GetStartPoints();
            ActivateHero(true);
        }

        if (CurrentLevel == 10)
        {
            GetStartPoints();
            ActivateHero(true);
        }

    }

    void Awake()
    {
        anim = HERO[1].GetComponent<Animator>();


        // GetInt returns 0 when the key is missing, which would index Levels[-1]. A level of 1 or
        // more must therefore already be saved.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
 
        Levels[CurrentLevel - 1].SetActive(true); //Setting Level active according to the current level.
        print("This is Current Level Number" + CurrentLevel );

    }


    /// <summary>
    /// Leaves HERO[1] active; SetChanging freezes it by setting moveSpeed to 0 instead.
    /// </summary>
    void SetHero(bool active)
    {
        HERO[0].SetActive(active); //Main player
        HERO[2].SetActive(active); // Right Weapon Collider
        HeroRender.SetActive(active);
    }

    /// <summary>
    /// The half-second wait happens behind the fade image that ChangePC turns on. If MYCAR[1] is
    /// inactive, the car is entered; otherwise the hero steps out.
    /// </summary>
    IEnumerator SetChanging()
    {
        yield return new WaitForSeconds(.5f);

        if (!(MYCAR[1].activeSelf))
        {
            print("Car Activated!");
            CarActivated = true;
            ActivateCar(true);
            SetHero(false);
            // The rigidbody is made non-kinematic and unconstrained so the now-enabled
            // VehicleController can move the car.
            CurrentCar.GetComponent<Rigidbody>().isKinematic = false;//Declaring it NON-Kinematic for the effect that on enabling the final VehicleController script.
            CurrentCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            CurrentCar.GetComponent<EVP.VehicleAudio>().enabled = true;
            CurrentCar.GetComponent<EVP.VehicleController>().enabled = true;
            CurrentCar.GetComponent<bl_MiniMapItem>().HideItem();
            HERO[1].GetComponent<HeroCtrl>().moveSpeed = 0f;
            StartCoroutine(SetLights(true)); //Lights ON

        }

        else if (MYCAR[1].activeSelf)
        {
            print("Hero Activated!");
                FadeInImg.SetActive(true);
                ActivateCar(false);
            CarActivated = false;
            SetHero(true);
            MiniMap.GetComponent<bl_MiniMap>().m_Target = HERO[1];
            // The hero reappears at the car's own "StartPoint" child, which each car needs to
            // have.
            HERO[1].transform.position = CurrentCar.transform.FindChild("StartPoint").position;
            HERO[1].transform.rotation = CurrentCar.transform.FindChild("StartPoint").rotation;
            HERO[1].GetComponent<HeroCtrl>().moveSpeed = 1.6f;
            CurrentCar.GetComponent<Rigidbody>().isKinematic = true;//Declaring it Kinematic for the effect that on disabling the final VehicleController script and hence the Player can not move the Car.
            CurrentCar.GetComponent<EVP.VehicleAudio>().enabled = false;
            CurrentCar.GetComponent<EVP.VehicleController>().enabled = false;
            CurrentCar.GetComponent<bl_MiniMapItem>().ShowItem();
            StartCoroutine(SetLights(false));//Lights OFF

        }
    }

    public void ChangePC()
    {
            FadeInImg.SetActive(true);
            StartCoroutine(SetChanging());

    }

    /// <summary>
    /// When switching on, the engine sound plays 0.7 seconds in.
    /// </summary>
    IEnumerator SetLights(bool isActive)
    {

        yield return new WaitForSeconds(.7f);
        if(isActive)
        {
            CarStart.Play();
        }
        yield return new WaitForSeconds(.8f);
    }

    /// <summary>
    /// The label switches to "Loading!" or "Network Problem!", then after one second SetRewardtext
    /// resets it to the prompt, whatever the outcome.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (HasConnection())
        {
            if (ConsoliAds.Instance)
            {
                ConsoliAds.Instance.ShowRewardedVideo(6);
                RewardedVideoText.text = "Loading!";
            }
        }
        else
        {
            RewardedVideoText.text = "Network Problem!"; 
            print("Network Problem! False");
        }

        StartCoroutine(SetRewardtext());
    }


    /// <summary>
    /// Resolves a host name with a blocking DNS lookup. Any exception counts as no connection.
    /// </summary>
    public static bool HasConnection()
    {
        try
        {
            Dns.GetHostEntry("www.google.com");
            return true;
        }
        catch
        {
            return false;
        }
    }


    IEnumerator SetRewardtext()
    {
        yield return new WaitForSeconds(1f);

        RewardedVideoText.text = "Continue by Watching Video";
    }

}
