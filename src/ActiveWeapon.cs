/*
 * Switches a fighter between fist and bat attacks by turning colliders and WeaponHit components on
 * or off. For the object tagged Player, Update sets them every frame from the Animator's "Sword"
 * bool: hand colliders are enabled when it is false and the bat's collider when it is true.
 * ChangeEnemyWeaponState arms an enemy by showing the bat and setting "Sword". SelectedWeapon
 * changes which bat and holster objects every other method acts on.
 */
using UnityEngine;

public class ActiveWeapon : MonoBehaviour
{

    private bool isPlayer;
    private bool isWeaponActive;
    private Animator anim;

    public GameObject BatWeapon;
    public GameObject BatWeaponHolster;

    private bool hasBAT;

    public GameObject[] handColliders;
    public GameObject Shield;
    public bool isShieldActive;
    public GameObject[] playerWeapons;
    public GameObject[] playerWeaponHolsters;

    void Awake()
    {
        anim = GetComponent<Animator>();
        if (this.gameObject.tag == "Player")
        {
            isPlayer = true;
        }
        else
        {
            isPlayer = false;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Runs only on the Player. It sets the same components as ChangePlayerWeaponState, so on
        // the Player those settings hold only until the next frame unless "Sword" agrees with
        // them.
        if (this.gameObject.tag == "Player")
        {
            foreach (GameObject go in handColliders)
            {
                go.GetComponent<CapsuleCollider>().enabled = !anim.GetBool("Sword");
                go.GetComponent<WeaponHit>().enabled = (anim.GetBool("Sword") == false);
            }
            BatWeapon.GetComponent<MeshCollider>().enabled = anim.GetBool("Sword");
            BatWeapon.GetComponent<WeaponHit>().enabled = anim.GetBool("Sword");
        }
    }

    public void ChangeEnemyWeaponState()
    {

        BatWeapon.SetActive(true);
        anim.SetBool("Sword", true);

        // Flips the field instead of setting it, so each call alternates isWeaponActive, even
        // though "Sword" is always set to true.
        isWeaponActive = !isWeaponActive;
        foreach (GameObject go in handColliders)
        {
            go.GetComponent<CapsuleCollider>().enabled = false;
            go.GetComponent<WeaponHit>().enabled = false;
        }
    }

    /// <summary>
    /// Uses the flag before flipping it. With isWeaponActive false, the hands are disabled, the bat
    /// is enabled, and the flag becomes true.
    /// </summary>
    public void ChangePlayerWeaponState()
    {
        foreach (GameObject go in handColliders)
        {
            go.GetComponent<CapsuleCollider>().enabled = isWeaponActive;
            go.GetComponent<WeaponHit>().enabled = isWeaponActive;
        }

        BatWeapon.GetComponent<MeshCollider>().enabled = !isWeaponActive;
        BatWeapon.GetComponent<WeaponHit>().enabled = !isWeaponActive;

        isWeaponActive = !isWeaponActive;
        print("ChangePlayerWeaponState Called!");

    }

    public void ShowShield()
    {
        Shield.SetActive(true);
    }

    public void ShowWeapon()
    {
        BatWeaponHolster.GetComponent<MeshRenderer>().enabled = true;
    }

    public void SelectedWeapon(int index)
    {
        // The index starts at 1, so 1 selects element 0. An index of 0 or one past the array
        // length throws.
        BatWeapon = playerWeapons[index - 1];
        BatWeaponHolster = playerWeaponHolsters[index - 1];
    }

}
