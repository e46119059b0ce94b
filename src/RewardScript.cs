using UnityEngine;
using UnityEngine.UI;

public class RewardScript : MonoBehaviour
{
	public MyGameManager GM;
	public UnityEngine.UI.Text HintText;
	public UIManager UIM;
	public GameObject HintPanel;
	
	void Start()
	{
		// A watched rewarded video revives the hero.
		ConsoliAds.onRewardedVideoCompleted += OnRewardedComplete;
	}

	void OnDestroy()
	{
		ConsoliAds.onRewardedVideoCompleted -= OnRewardedComplete;
	}
	
	public void OnRewardedComplete()
	{
		// Revives only HERO[1]: health and slider 50, death flags cleared, moveSpeed 2.5, fail
		// panel tweened back.
		GM.HERO[1].GetComponent<PlayerHealth>().CurrentHealth = 50f;
		GM.HERO[1].GetComponent<PlayerHealth>().PlayerSlider.value = 50f;
		UIM.LevelFailPanel.GetComponent<TweenPosition>().PlayReverse();
		print(" Completed !Show Rewarded Video");
		GM.HERO[1].GetComponent<Animator>().SetBool("PersonDead", false);
		UIM.TurnOnOffCanvas(true);
		GM.HERO[1].GetComponent<HeroCtrl>().moveSpeed = 2.5f;
		GM.HERO[1].GetComponent<PlayerHealth>().Herodie = false;
		HintPanel.SetActive(true);
		HintText.text = "You got Bonus Life";
	}

}
