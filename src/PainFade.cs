/*
 * Flashes a solid color over the screen and fades it out. FadeIn builds a one-pixel texture in
 * that color and shows it through a GUITexture on painFadeObj. DoFade then lowers its alpha to
 * zero over fadeLength seconds and destroys this object and the texture.
 */
using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour 
{
	public GameObject painFadeObj;
	public void FadeIn(Color color, float fadeLength) 
	{
		Texture2D tempTexture = new Texture2D(1,1);
		tempTexture.SetPixel(0,0, color);
		tempTexture.Apply();
		
		painFadeObj.layer = 14;
		painFadeObj.AddComponent<GUITexture>();
		// GUITexture positions are viewport-relative, so 0.5, 0.5 centres the overlay.
		painFadeObj.transform.position = new Vector3 (0.5f, 0.5f, 1000f);
		
		painFadeObj.GetComponent<GUITexture>().texture = tempTexture;
		StartCoroutine(DoFade(fadeLength, true));
	}
		
		
	IEnumerator DoFade(float fadeLength, bool destroyTexture) 
	{
		Vector4 tempColorVec = painFadeObj.GetComponent<GUITexture>().color;
		tempColorVec.w = 0.0f;
		painFadeObj.GetComponent<GUITexture>().color = tempColorVec;
		
		float time = 0.0f;
		while(time < fadeLength) 
		{
			time += Time.deltaTime;
			// Alpha runs from 1 down to 0; with fadeLength 2 and time 0.5 it is 0.75.
			tempColorVec.w = Mathf.InverseLerp(fadeLength, 0.0f, time);
			painFadeObj.GetComponent<GUITexture>().color = tempColorVec;
			yield return 0;
		}
		
		// Destroy takes effect at the end of the frame, so the next line still runs.
		Destroy(gameObject);
		if(destroyTexture) 
		{
			Destroy(painFadeObj.GetComponent<GUITexture>().texture);
		}
	}
}
