/*
 * Handles hits from the hero's weapon trigger. While an enemy collider stays inside the trigger
 * and the root's IsHittingScript reports a swing, it clears that flag and deals 20 damage. It then
 * spawns blood effects and a random hit sound from the "ParticleList" object. Because the flag is
 * cleared first, one swing lands at most one hit.
 */
using UnityEngine;

public class PlayerAI : MonoBehaviour
{
    GameObject _particleList;
    bool canhit;

    public GameObject[] particlesList;
    // Use this for initialization
    void Start ()
    {
        _particleList = GameObject.Find("ParticleList");
        canhit = true;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.GetComponent<MyEnemyAI>() && transform.root.GetComponent<IsHittingScript>().isHitting)
        {
            transform.root.GetComponent<IsHittingScript>().isHitting = false; //Hit is False
            col.gameObject.GetComponent<MyEnemyAI>().EnemyDamage(20);// Damage =====
            GettingHitEffect(col);
        }
    }

    void GettingHitEffect(Collider col)
    {
        // The effect is placed one unit above the enemy's origin.
        Vector3 effectPosition = new Vector3(col.transform.position.x, col.transform.position.y + 1, col.transform.position.z); // Set the position of the blood
        // Random.Range with integers excludes the maximum, so only indices 0 to 2 are used; the
        // list needs at least three entries.
        GameObject blood = _particleList.GetComponent<AssignPArticleList>().particlesList[UnityEngine.Random.Range(0, 3)];
        GameObject bloodEffect2 = _particleList.GetComponent<AssignPArticleList>().bloodParticle;
        GameObject bloodParticle = Instantiate(blood, effectPosition, col.transform.rotation);
        GameObject bloodParticle2 = Instantiate(bloodEffect2, effectPosition, col.transform.rotation);
        _particleList.GetComponent<AssignPArticleList>().HitSound.clip = _particleList.GetComponent<AssignPArticleList>().soundList[UnityEngine.Random.Range(0, 3)];
        _particleList.GetComponent<AssignPArticleList>().HitSound.Play();
        // Both spawned effects are removed after 3 seconds.
        Destroy(bloodParticle, 3f);
        Destroy(bloodParticle2, 3f);
    }
}
