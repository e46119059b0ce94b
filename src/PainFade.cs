/*
 * Writes a colour into pixel (0,0) of the given texture and attaches it as a GUITexture on
 * painFadeObj. It then fades this object's GUITexture alpha from the colour's alpha to zero and
 * destroys this object.
 */
using System.Collections;
using UnityEngine;

public class PainFade : MonoBehaviour
{
	[HideInInspector]
	public GameObject painFadeObj;


	public void FadeIn(Color color, Texture2D fadeTexture, float fadeLength)
	{
		fadeTexture.SetPixel(0, 0, color);
		fadeTexture.Apply();

		painFadeObj.layer = 14;
		painFadeObj.AddComponent<GUITexture>();
		painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000);
		painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;

		StartCoroutine(DoFade(fadeLength, true, color.a));
	}

	
	IEnumerator DoFade(float fadeLength, bool destroyTexture, float alpha)
	{
		// sets the transparency
		Color tempColor = GetComponent<GUITexture>().color;
		tempColor.a = 0f;
		GetComponent<GUITexture>().color = tempColor;
		alpha = Mathf.Clamp01(alpha);

		float time = 0f;

		while (time < fadeLength)
		{
			time += Time.deltaTime;
			// The factor falls from 1 to 0; e.g. fadeLength 2, alpha 0.8, time 0.5 gives 0.75 ×
			// 0.8 = 0.6.
			tempColor.a = Mathf.InverseLerp(fadeLength, 0f, time) * alpha;
			GetComponent<GUITexture>().color = tempColor;
			yield return null;
		}
		
		Destroy(gameObject);
	}
}
