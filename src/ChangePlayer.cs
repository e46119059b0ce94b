/*
 * Shows the door button when a collider tagged Player enters this trigger. It also parses the root
 * object's name as the manager's car number and stores the root as its current car. A coroutine
 * then checks the root Rigidbody every second and keeps the button only below speed 5. It repeats
 * while the player is inside or the manager reports the car activated.
 */
using System.Collections;
using UnityEngine;

public class ChangePlayer : MonoBehaviour
{
    public GameObject DoorBtn;

    private MyGameManager GM;
    private string carnum;
    private bool PlayerEnter;
    private bool CheckSpeed;

    private void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            carnum = transform.root.name;
            DoorBtn.SetActive(true);
            // int.Parse throws unless the root object's name is an integer string, such as "3".
            GM.CarNum = int.Parse(carnum);
            GM.CurrentCar = transform.root.gameObject;
            PlayerEnter = true;

            CheckSpeed = true;
            if (CheckSpeed)
            {
                // CheckSpeed to know when it shows
                // the enter button. It will only shows at certain car's speed (<5)
                StartCheckSpeed();
            }
            CheckSpeed = false;

        }
    }

    private void StartCheckSpeed()
    {
        StartCoroutine(SetDoorActive());
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            DoorBtn.SetActive(false);
            PlayerEnter = false;
        }
    }

    private IEnumerator SetDoorActive()
    {
        yield return new WaitForSeconds(1.0f);
        print("Car Speed: " + transform.root.GetComponent<Rigidbody>().velocity.magnitude);

        // && binds tighter than ||, so at speed 3 with CarActivated true the button shows even
        // after the player leaves.
        if (transform.root.GetComponent<Rigidbody>().velocity.magnitude < 5 && PlayerEnter || GM.CarActivated && transform.root.GetComponent<Rigidbody>().velocity.magnitude < 5)
        {
            DoorBtn.SetActive(true);
        }
        else
        {
            DoorBtn.SetActive(false);
        }

        if (PlayerEnter || GM.CarActivated)
        {
            StartCoroutine(SetDoorActive());
        }
    }
}
