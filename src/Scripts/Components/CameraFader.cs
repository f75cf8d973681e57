/*
 * Draws a black full-screen overlay whose alpha is fade, tweens fade over time, and can remove
 * this component afterwards.
 */
using UnityEngine;
using System.Collections;

public class CameraFader : MonoBehaviour {
	public float fade = 0f;

	private Texture2D m_texture;

	void Start()
	{
		m_texture = new Texture2D(1,1);
		m_texture.SetPixel (0, 0, Color.black);
	}
	 
	void OnGUI()
	{	
		GUI.color = new Color(0f, 0f, 0f, fade);
		GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), m_texture, ScaleMode.StretchToFill, false);
	}
	 
	public void FadeOverDuration(float toFade, float duration, bool cleanup = true)
	{
		StartCoroutine(Fade(fade, toFade, duration, cleanup));
	}
	 
	IEnumerator Fade(float fromFade, float toFade, float duration, bool cleanup)
	{
		float time = 0f;
		while (time < duration)
		{
			fade = Mathf.Lerp(fromFade, toFade, time / duration);
			yield return null;
			time += Time.deltaTime;
		}
		// Sets the exact end value, because the loop exits before time reaches duration; with a
		// duration of 0 the loop is skipped and fade jumps straight to toFade.
		fade = toFade;

		if(cleanup){
			Destroy(this);
		}
	}
}
