/*
 * Each enable hides the Image instantly, fades it in over 0.4 s after 0.2 s, fades it out at 1.0
 * s, then deactivates at 1.4 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeinFadeOut : MonoBehaviour
{
	private void OnEnable()
	{
		GetComponent<Image>().CrossFadeAlpha(0, 0, false);
		StartCoroutine(SetFade());

	}

	IEnumerator SetFade()
	{
		yield return new WaitForSeconds(0.2f);

		GetComponent<Image>().CrossFadeAlpha(1, 0.4f, false);

		yield return new WaitForSeconds(0.8f);

		GetComponent<Image>().CrossFadeAlpha(0, 0.4f, false);

		yield return new WaitForSeconds(0.4f);

		gameObject.SetActive(false);
	}
}
