/*
 * Tracks health and death for a character that takes hits, also used for civilians and bosses by
 * tag. Start finds the game manager and sets health to 100, or 300 for a "Boss". EnemyDamage is
 * the entry point; PlayerAI calls it with 20 per hit. Hits are rate-limited by CanHit, which the
 * SetHit coroutine reopens after pausing the NavMeshAgent. Once health drops below 1, DieEnemy
 * runs its one-time teardown, guarded by isDead, and the object is destroyed 15 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class MyEnemyAI : MonoBehaviour {

    public GameObject bloodParticle;
    public GameObject forearm;
    public bool isDead;
    public UnityEngine.AI.NavMeshAgent nma;
    Animator animator;
    public MyGameManager GM;
    /// <summary>
    /// Also the divisor for the health bar scale, even when a boss starts at 300.
    /// </summary>
    float maxhealth = 100F;
    public float CurrentHealth;
    public GameObject HealthBar;
    public bool CanHit;

    // Use this for initialization
    void Start()
    {
        if(GameObject.Find("GameManager"))
        {
            GM = GameObject.Find("GameManager").GetComponent<MyGameManager>();
        }

        CanHit = true;
        CurrentHealth = maxhealth;

        animator = GetComponent<Animator>();
        nma = GetComponent<UnityEngine.AI.NavMeshAgent>();

        if (gameObject.tag == "Boss")
        {
            print("Boss Aagayaa!");
            CurrentHealth = 300;
        }
    }

    /// <summary>
    /// Runs for each accepted hit: the agent halts for 0.7 seconds, then CanHit is reset so the
    /// next hit can land.
    /// </summary>
    IEnumerator SetHit()
    {
        nma.Stop();
        yield return new WaitForSeconds(0.7f);
        CanHit = true;

        nma.Resume();
    }

    public void EnemyDamage(float Damage)
    {
        // Shows the level fail screen but does not return, so the civilian still takes damage
        // below.
        if (gameObject.tag == "Civilian") //Checking weither the hero is shooting his own buddy
        {
            GM.UIM.ShowLevelFail();
            GM.RewardedVideoObject.SetActive(false);
        }

        // Matches only before any damage lands on a 100-health character, so it alerts GP and
        // makes the NavAgentMove chase HERO[1] on the first hit; a boss at 300 does not match
        // here.
        if(CurrentHealth == maxhealth)
        {
            GM.GP.SetEnemyTarget(4);

            if (GetComponent<NavAgentMove>())
            {
                GetComponent<NavAgentMove>().FollowObject = GM.HERO[1];
            }

        }

        // A second call within the 0.7 second window is ignored. For example, 100 health hit for
        // 20 drops to 80.
        if (!isDead && CurrentHealth > 0 && CanHit == true)
        {
            print("Enemy Damage Called!");
            CanHit = false;

            StartCoroutine(SetHit());
            animator.SetTrigger("GetHit");
            CurrentHealth -= Damage;
            // Scale is health over maxhealth, 100, so 80 health gives a y scale of 0.8.
            HealthBar.transform.localScale = new Vector3(1f, CurrentHealth / maxhealth ,1f);
        }

        // This check sits outside the guard, so calls after death repeat these steps; DieEnemy
        // itself does nothing the second time because isDead is already set.
        if (CurrentHealth < 1)
        {
            DieEnemy();

            HealthBar.transform.parent.gameObject.SetActive(false);
            print("Maar dala" + CurrentHealth);
            animator.SetBool("Pistol", false);
            animator.SetBool("PersonDead", true);
            
            if (GetComponent<AICharacterControl>())
            {
                GetComponent<AICharacterControl>().isDead = true;
            }
            if (GetComponent<NavAgentMove>())
            {
                GetComponent<NavAgentMove>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Disables the forearm weapon and its colliders, stops the agent, removes the minimap item,
    /// reports the kill to GP, and schedules destruction.
    /// </summary>
    void DieEnemy()
    {
        if(!isDead)
        {
            isDead = true;
            forearm.SetActive(false);

            if (forearm.GetComponent<SphereCollider>())
            {
                forearm.GetComponent<SphereCollider>().enabled = false;
            }

            if (forearm.GetComponent<BoxCollider>())
            {
                forearm.GetComponent<BoxCollider>().enabled = false;
            }

            if (forearm.GetComponent<WeaponHit>())
            {
                forearm.GetComponent<WeaponHit>().enabled = false;
            }


            isDead = true;
   
            GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 0f;
            GetComponent<CapsuleCollider>().enabled = false;

            if (GetComponent<bl_MiniMapItem>())
            {
                GetComponent<bl_MiniMapItem>().DestroyItem(true);
                print("Destroyed minimap item civillian");
            }

            animator.SetBool("Dead", true);
            GM.GP.EnemyKillCount();
            GM.GP.SetEnemyTarget(10);
            // The 15 second delay leaves the corpse in place while the "Dead" animation plays.
            Destroy(this.gameObject, 15f);
        }
    }
}
