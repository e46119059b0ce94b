/*
 * Ends a level when the player or a vehicle reaches this trigger. After 1 s it freezes HERO[1]'s
 * movement and rotation. After 1.5 s it removes the minimap icon and shows level success.
 */
using UnityEngine;
using System.Collections;

public class EndPoint : MonoBehaviour 
{
    public MyGameManager GM;
    public UIManager UIM;

    void DestroyCanvasIcon()
    {
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            print("Destroyed minimap item civillian");
        }
    }

    IEnumerator SetPlayerEnd()
    {
        yield return new WaitForSeconds(1f);
        GM.HERO[1].GetComponent<HeroCtrl>().moveSpeed = 0;
        GM.HERO[1].GetComponent<HeroCtrl>().canRotate = false;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" || col.tag == "Vehicle")
        {
            print("Player Enter");
            StartCoroutine(SetEnd(GM.CurrentLevel));
            // Disabling the trigger makes the end sequence run only once.
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine(SetPlayerEnd());
            if(col.tag == "Vehicle")
                col.transform.root.GetComponent<Rigidbody>().isKinematic = true;
            
        }
    }

    public void LevelSuccess()
    {
        UIM.ShowLevelSuccess();
        UIM.TurnOnOffCanvas(false);
        print("Level Success From EndPOINT");
    }
    /// <summary>
    /// The level is captured when the trigger is entered. Success is shown only for levels below
    /// 11, so level 11 and higher just freeze the hero.
    /// </summary>
    IEnumerator SetEnd(int CurrentLvl)
    {
        yield return new WaitForSeconds(1.5f);
        if (CurrentLvl < 11)
        {
            DestroyCanvasIcon();
            LevelSuccess();
        }

    }
}
