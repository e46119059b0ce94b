/*
 * Tracks the hero's health and shows it on a slider. TakeDamage subtracts damage at most once per
 * 0.8 seconds, using the canHit flag and the Hitting coroutine. Each accepted hit also flashes
 * ScreenBlood for 0.2 seconds. When health reaches 0 or less, HeroDie shows the level fail screen
 * and plays the death animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    public float CurrentHealth;
    public Slider PlayerSlider;
    public bool Herodie;

    Animator anim;
    public float MaxHealth = 100f;
    public bool canHit;
    UIManager UIM;
    public GameObject ScreenBlood;

    // Use this for initialization
    void Start ()
    {
        canHit = true;
        if (GameObject.Find("UIManager"))
        {
            // UIM stays null if no "UIManager" object exists, and HeroDie uses it.
            UIM = GameObject.Find("UIManager").GetComponent<UIManager>();
        }

        CurrentHealth = MaxHealth;
        PlayerSlider.value = CurrentHealth;
        anim = GetComponent<Animator>();
    }

    IEnumerator Hitting()
    {
        yield return new WaitForSeconds(0.8f);
        canHit = true;
    }

    IEnumerator SetScreenBlood()
    {
        ScreenBlood.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        ScreenBlood.SetActive(false);
    }

    public void TakeDamage(float Damage)
    {
        print("Player TakeDamage() Called! ");
        if (CurrentHealth > 0 && canHit == true)
        {
            canHit = false;
            StartCoroutine(Hitting());
            CurrentHealth = CurrentHealth - Damage;
            PlayerSlider.value = CurrentHealth;
            print(" HERO Current Health" + CurrentHealth);
            StartCoroutine(SetScreenBlood());
        }

        // This check sits outside the guard, so any call at 0 or less runs HeroDie again. Five
        // 20-point hits from 100 reach exactly 0 and trigger it.
        if (CurrentHealth <= 0)
        {
            print(" Current health is 0" + CurrentHealth);
            HeroDie();
        }
    }

    void HeroDie()
    {
        print(" HERO DIE Level Failed! : " + CurrentHealth);
        UIM.ShowLevelFail();
        Herodie = true;
        anim.SetBool("PersonDead", true);
    }
}
