/*
 * Spawns the level's enemies and tracks kills. One second after Start, it finds spawn markers by
 * tag, sets the total to defeat and updates the counter. Three chained coroutines then instantiate
 * a hand, sword or boss enemy at each marker. Every kill reported to EnemyKillCount pulls nearby
 * enemies onto the hero. Reaching the total activates the level's EndPoint.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Generate_Prisoner : MonoBehaviour
{
    public Text EnemyCounterText;
    public GameObject Agent;
    public GameObject[] Enemies;
    public GameObject singleEnemy;

    //Enemy spawn
    public GameObject[] PrisPos;
    public GameObject[] MenPos;
    public GameObject[] FemalePos;
    public GameObject[] PolicePos;

    public GameObject EnemyHand;
    public GameObject EnemySword;
    public GameObject EnemyShuriken;

    public GameObject Boss;

    private GameObject Police;
    private GameObject GunPrisoner;

    public int prisonersCount;
    public int DeadCount;
    public int levelNumber;
    private MyGameManager GM;
    private UIManager UIM;

    public AudioSource Laugh;

    int TotalPositions;
    int TotalEnemies;

    void Awake()
    {
        GM = FindObjectOfType<MyGameManager>();
        UIM = FindObjectOfType<UIManager>();
    }


    public void LevelFailed()
    {
        print("level failed from GP");
        UIM.ShowLevelFail();
    }

 
    /// <summary>
    /// Compares every NavAgentMove's distance to HERO[1]. Any agent closer than enemydistance is
    /// set to follow the hero, and agents further away keep their current target.
    /// </summary>
    public void SetEnemyTarget(int enemydistance)
    {
        foreach (NavAgentMove IA in FindObjectsOfType<NavAgentMove>())
        {
            float distPlayer = Vector3.Distance(GM.HERO[1].transform.position, IA.transform.position);
            if (distPlayer < enemydistance)
            {
                IA.FollowObject = GM.HERO[1];
            }

            print("Distance:  " + distPlayer);
        }
    }
    public void EnemyKillCount()
    {
        // Each kill alerts agents within 10 units before the count goes up.
        SetEnemyTarget(10);

        DeadCount = DeadCount + 1;
        // Shown as kills over total, for example "2 / 7".
        EnemyCounterText.text = DeadCount + " / " + prisonersCount;
        print("Current Level " + GM.CurrentLevel + " Enemy Counter" + EnemyCounterText.text);

        // Matches only when the last enemy dies. For example, with a total of 5 the fifth call
        // activates the end objects.
        if (DeadCount == prisonersCount)
        {
            print("All Enemies Killed");

            // Levels is zero-based and CurrentLevel is one-based, so level 1 looks under
            // Levels[0].
            if (GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint"))
            {
                print("Found EndPOint");
                GM.Levels[GM.CurrentLevel - 1].transform.FindChild("EndPoint").gameObject.SetActive(true);
            }
            if (GM.CurrentLevel == 1)
            {
                if (GM.Levels[GM.CurrentLevel - 1].transform.FindChild("SwitchtoCar"))
                {
                    print("Found SwitchtoCar");
                    GM.Levels[GM.CurrentLevel - 1].transform.FindChild("SwitchtoCar").gameObject.SetActive(true);
                }
            }
           
        }
        print("EnemyKillCount called");
    }

    void Start()
    {
        levelNumber = GM.CurrentLevel;
        StartCoroutine(SetEnemyCount());
    }

    IEnumerator SetEnemyCount()
    {
        yield return new WaitForSeconds(1f);
        PrisPos = GameObject.FindGameObjectsWithTag("EnemyHand");

        // MenPos is replaced only when sword markers exist. Otherwise it keeps the array set in
        // the inspector.
        if(GameObject.FindGameObjectsWithTag("EnemySword").Length > 0)
            MenPos = GameObject.FindGameObjectsWithTag("EnemySword");

        FemalePos = GameObject.FindGameObjectsWithTag("Boss");

        // PolicePos is not part of the total. Two hand, three sword and one boss marker give 6.
        TotalEnemies = MenPos.Length + FemalePos.Length + PrisPos.Length;
        print("Total number of enemies :" + TotalEnemies);
        prisonersCount = TotalEnemies;

        EnemyCounterText.text = DeadCount + " / " + prisonersCount ;
        print(prisonersCount + " / " + DeadCount);


        if (PrisPos.Length > 0)
        {
            print(PrisPos + " / Prispos");
            StartCoroutine(AssignPos(0));
        }

        if (MenPos.Length > 0)
        {
            print(MenPos + " / Men Positions");
            StartCoroutine(AssignMenPosition(0));
        }

        if (FemalePos.Length > 0)
        {
            print(FemalePos + " / BOss Positions");
            StartCoroutine(AssignFemalePosition(0));
        }
    }



    /// <summary>
    /// Spawns one enemy at marker i after a zero-second wait, then starts a new coroutine for i + 1
    /// until the array is used up. The two methods below do the same for sword and boss markers.
    /// </summary>
    IEnumerator AssignPos(int i)
    {
        yield return new WaitForSeconds(0f);
        Instantiate(EnemyHand, PrisPos[i].transform.position, PrisPos[i].transform.rotation);
        i += 1;


        if (i < PrisPos.Length)
            StartCoroutine(AssignPos(i));
    }

    IEnumerator AssignMenPosition(int i)
    {
        yield return new WaitForSeconds(0f);
        Instantiate(EnemySword, MenPos[i].transform.position, MenPos[i].transform.rotation);
        i += 1;


        if (i < MenPos.Length)
            StartCoroutine(AssignMenPosition(i));
    }

    IEnumerator AssignFemalePosition(int i)
    {
        yield return new WaitForSeconds(0f);
        Instantiate(Boss, FemalePos[i].transform.position, FemalePos[i].transform.rotation);
        i += 1;
        if (i < FemalePos.Length)
            StartCoroutine(AssignFemalePosition(i));
    }
}
