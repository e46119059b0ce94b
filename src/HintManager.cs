/*
 * Shows a one-time hint when the player walks into this trigger. It pauses the game with
 * Time.timeScale 0, and the OK button resumes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour {

    public GameObject HintPanel;
    public GameObject HintRotator;
    public string HintText;
    public Text HintPanelText;

    public MyGameManager GM;
    public AudioSource btnTap;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector value with the MyGameManager on this same object, which is null
        // if there is none.
        GM = GetComponent<MyGameManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            btnTap.Play();
            if (GetComponent<bl_MiniMapItem>())
            {
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
                print("Destroyed minimap item civillian");
            }

            print("Enter Hint");
            HintPanelText.text = HintText;
            HintPanel.SetActive(true);
            // Disabling the collider and destroying the object after 1 s make the hint fire once.
            GetComponent<BoxCollider>().enabled = false;
            HintRotator.SetActive(false);
            Time.timeScale = 0;
            print("Trigger Enter");
            Destroy(gameObject, 1f);
        }
    }

    public void HintOKButtonPressed()
    {
        HintPanel.SetActive(false);
        Time.timeScale = 1f;
        print("Destroyhint1");
        btnTap.Play();
    }

}
