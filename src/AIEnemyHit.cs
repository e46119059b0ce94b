using UnityEngine;

/// <summary>
/// Melee attack of an enemy standing beside its NavAgentMove target.
/// </summary>
public class AIEnemyHit : MonoBehaviour
{
    public float Damage = 10f;

    /// <summary>
    /// Called every frame in reach; the target's PlayerHealth cooldown spaces the hits.
    /// </summary>
    public void Attack()
    {
        GetComponent<Animator>().SetTrigger("Attack");
        GetComponent<NavAgentMove>().FollowObject.GetComponent<PlayerHealth>().TakeDamage(Damage);
    }
}
