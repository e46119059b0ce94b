/*
 * Shows a "locked" message for 2 s on every third time the player enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameRestArea : MonoBehaviour {

    private MyGameManager GM;
    public GameObject MessageUI;
    public Text MessageText;

    int count;
	// Use this for initialization
	void Start () 
    {
        GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
           
            count++;
            // With count at 1 or 2 nothing is shown. The third entry shows the message.
            if (count == 3)
            {
                MessageUI.SetActive(true);
                MessageText.text = "AREA UNAVAILABLE/LOCKED!";
                StartCoroutine(SetOff());
            }
          
        }
    }
    IEnumerator SetOff()
    {
        yield return new WaitForSeconds(2f);
        MessageUI.SetActive(false);
    }
    void OnTriggerExit(Collider col)
    {
        // The count is reset only after the third entry, so leaving on entries 1 or 2 keeps the
        // count.
        if (col.tag == "Player" && count == 3)
        {
            count = 0;
        }
    }


}
