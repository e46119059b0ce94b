using UnityEngine;

/// <summary>
/// Marks a fist, bat or forearm collider as a weapon; ActiveWeapon and MyEnemyAI switch it on and off.
/// </summary>
public class WeaponHit : MonoBehaviour
{
}
