using System.Collections;
using CompleteProject;
using UnityEngine;
using UnityEngine.AI;

public class EnemyShootingAttack : MonoBehaviour
{
	public float timeBetweenAttacks = 0.5f;     // The time in seconds between each attack.
	public int attackDamage = 10;               // The amount of health taken away per attack.
	public Animator anim;
	public EnemyShooting EnemyShoots;
	
	GameObject player;                          // Reference to the player GameObject.
	PlayerHealth playerHealth;                  // Reference to the player's health.
	bool playerInRange;                         // Whether player is within the trigger collider and can be attacked.
	float timer;                                // Timer for counting up to the next attack.
	MyEnemyAI MEA;
	MyGameManager GM;
	NavMeshAgent nma;

	void Awake()
	{
		// Setting up the references.
		player = GameObject.FindGameObjectWithTag("Player");
		playerHealth = player.GetComponent <PlayerHealth> ();
		anim = transform.root.GetComponent<Animator>();
		// EnemyShoots must be assigned in the inspector, since GetComponent is called on it.
		EnemyShoots = EnemyShoots.GetComponent<EnemyShooting>();

		// AxisY is 1 while approaching and 0 while the player is in range.
		anim.SetFloat("AxisY", 1);

		MEA = transform.root.GetComponent<MyEnemyAI>();

		// Started before GM and nma are assigned below. The loop's first one-second wait gives
		// them time to be set.
		StartCoroutine(MyFixedUpdate());

		if(GameObject.Find("GameManager")) GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();

		if(transform.root.GetComponent<NavMeshAgent>()) nma = transform.root.GetComponent<NavMeshAgent>();
	}

	void OnTriggerEnter (Collider other)
	{
		// If the entering collider is the player...
		
		print("Trigger Enter tag : " + other.tag);
		
		// The -3 health threshold matches the attack check in MyFixedUpdate.
		if(other.gameObject.tag == "Player" && playerHealth.CurrentHealth >-3 && !MEA.isDead)
		{		
			// ... the player is in range.
			print("Player in Range!");
			anim.SetFloat("AxisY", 0);
			anim.SetBool("Pistol", true);
			// The agent stops 4 units away while in range. Leaving the range resets this to 0.
			nma.stoppingDistance = 4;
			nma.Stop();
			playerInRange = true;
		}
	}
	
	
	void OnTriggerExit (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			print("Player not in Range!");
			anim.SetBool("Pistol", false);
			playerInRange = false;
			nma.stoppingDistance = 0;
			anim.SetFloat("AxisY", 1);
			// The agent resumes 1.5 s after the player leaves.
			Invoke("setnma", 1.5f);
		}
	}

	void setnma()
	{
		nma.Resume();
	}

	/// <summary>
	/// Halts the agent and fires after 1.8 s only if the player is still in range, the enemy is
	/// alive and the game is unpaused. It resumes after 0.3 s more, so 2.1 s in all.
	/// </summary>
	IEnumerator ShootPlayer()
	{
		if (!GM.UIM.PauseFlag)
		{
			if(nma) nma.Stop();

			yield return new WaitForSeconds(1.8f);

			// ... check if the player is in range.
			if (playerInRange && !MEA.isDead && !GM.UIM.PauseFlag )
			{
				EnemyShoots.EnemyShoot();
			}

			yield return new WaitForSeconds(0.3f);

			if (nma) nma.Resume();
		}

	}


	/// <summary>
	/// A one-second tick that stops rescheduling once the enemy is dead.
	/// </summary>
	IEnumerator MyFixedUpdate()
	{
		yield return new WaitForSeconds(1);
		
		print("Player is in Range:  " + playerInRange);
		if(!playerInRange) print("Player not in Range");


		// Adds the one second that this tick waited.
		timer += 1f;


		// ... and the player has health to lose...
		if (timer >= timeBetweenAttacks && playerInRange && playerHealth.CurrentHealth > -3  && MEA.CurrentHealth > 1 && !GM.CarActivated)
		{
			// ... attack.
			StartCoroutine(ShootPlayer());
			print("Enemy Shooting Starts");
			Attack();
		}

		if (!MEA.isDead)
		{
			StartCoroutine(MyFixedUpdate());
		}
	}


	void Attack ()
	{
		// Reset the timer.
		timer = 0f;
		

	}
}
