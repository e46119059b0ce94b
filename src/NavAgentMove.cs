/*
 * Drives a NavMeshAgent. A non-police agent walks to wherever the left mouse click's raycast hits;
 * a police agent sets FollowObject's position as its destination every frame. When the agent has
 * stopped within stopping distance of FollowObject, it faces the target, stops walking and calls
 * AIEnemyHit.Attack. MyEnemyAI sets FollowObject to the hero once the character is first hit.
 */
using UnityEngine;

public class NavAgentMove : MonoBehaviour
{
    private UnityEngine.AI.NavMeshAgent agent;
    public GameObject FollowObject;
    public bool police;
    Animator anim;
    AIEnemyHit AIEnemH;
    public GameObject[] Wheels;
    // Use this for initialization
    void Start ()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        anim = GetComponent<Animator>();
        AIEnemH = GetComponent<AIEnemyHit>();
    }
	
	// Update is called once per frame
	void Update ()
    {

        if(!police)
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    agent.SetDestination(hit.point);
                }
            }
        }

        else if(police)
        {
            if(FollowObject)
            {
                agent.SetDestination(FollowObject.transform.position);
            }
        }

        if(FollowObject)
        {
            // Requires the agent to be fully still and in range. For example, with a stopping
            // distance of 2 and a target 1.5 away, this branch runs on every frame.
            if(agent.velocity.magnitude <= 0 && Vector3.Distance(FollowObject.transform.position, gameObject.transform.position) <= (agent.stoppingDistance))
            {
                if(FollowObject)
                {
                    transform.LookAt(FollowObject.transform);
                }

                // Reaching an object named "Gangster" retargets the agent to the "Player"-tagged
                // object and retags this agent "Prisoner".
                if (FollowObject.name == "Gangster")
                {
                    print("IT IS GANGSTER");
                    FollowObject = GameObject.FindWithTag("Player");
                    gameObject.tag = "Prisoner";
                }

                anim.SetBool("Walking", false);
                anim.SetFloat("AxisY", 0);
                // Called on every frame the condition holds.
                AIEnemH.Attack();
            }
            else
            {
                anim.SetBool("Walking", true);
                anim.SetFloat("AxisY", 1);
            }
        }
    }
}
