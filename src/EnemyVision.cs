/*
 * When the player enters this trigger, the enemy at the root starts following the player.
 */
using UnityEngine;

public class EnemyVision : MonoBehaviour 
{
    void Start()
    {

    }
	void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            transform.root.GetComponent<NavAgentMove>().FollowObject = col.gameObject;
            // Turns off the vision box, so only the first detection assigns a target.
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
