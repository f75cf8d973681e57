/*
 * Plays a looping movie texture on this object's renderer, picking the clip from an XML list of
 * video names. On Awake a coroutine waits for the API singleton's BillboardVideos XML and parses
 * it with SetData. It then waits for MovieManager to supply the chosen MovieTexture and passes it
 * to LoadMovie, which waits until the movie is ready, sets up the material and audio clip, and
 * calls PlayMovie. Intro billboards stay hidden until LoadMovie finishes, and they are the only
 * type whose audio is started. Update keeps the audio mute in step with AudioManager.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MovieBillboard : MonoBehaviour {

	public enum VideoType {Minigame = 0, Trailer = 1, Intro = 2};

	public VideoType type = VideoType.Trailer;
	/// <summary>
	/// When false, the last video in m_videos is used. When true, one index is drawn once and kept
	/// while waiting.
	/// </summary>
	public bool randomVideo = false;
	/// <summary>
	/// Seconds. The XML wait and the movie wait each get the full budget, because m_time is reset
	/// to zero between them.
	/// </summary>
	public float timeOut = 120.0f;
	public Transform cameraPosition;

	List<string> m_videos = new List<string>();
	/// <summary>
	/// Elapsed-time counter that both wait loops in LoadingVideo reuse.
	/// </summary>
	float m_time = 0.0f;
	/// <summary>
	/// Stays null until LoadMovie receives a non-null movie. IsReady and PlayMovie read it.
	/// </summary>
	MovieTexture m_movie = null;

	/// <summary>
	/// Rebuilds m_videos from the inner text of every child of videos/&lt;type&gt;. If that gives
	/// nothing and type is not Intro, it falls back to the children of videos/minigame. It returns
	/// false only when the list is still empty. LoadingVideo then ends without starting a movie.
	/// </summary>
	public bool SetData(string xml) {
		m_videos.Clear();

		var xmlData = new XmlDocument();
		xmlData.XmlResolver = null;
		xmlData.LoadXml(xml);

		//Video trailers
		XmlNodeList nodelist = xmlData.SelectNodes("//videos/" + type.ToString().ToLower() + "/*");
		foreach (XmlNode node in nodelist) {
			m_videos.Add(node.InnerText);
		}
		// Intro has no fallback, so an XML without an intro element makes SetData return false for
		// it.
		if (m_videos.Count <= 0) 
		{
			
			if(type != MovieBillboard.VideoType.Intro)
			{
				//Videos minigames
				nodelist = xmlData.SelectNodes("//videos/" + VideoType.Minigame.ToString().ToLower() + "/*");
				foreach (XmlNode node in nodelist) {
					m_videos.Add(node.InnerText);
				}
			}
			if(m_videos.Count <= 0)
				return false;
		}
		
		return true;
	}

	void Awake() {
		// Hidden here and re-enabled by LoadMovie once the texture is assigned.
		if (type == VideoType.Intro) {
			renderer.enabled = false;
			GetComponentInChildren<UISprite>().enabled = false;
		}
		
		StartCoroutine("LoadingVideo");
	}
	
	IEnumerator LoadingVideo()
	{
		m_time = 0.0f;
		// Polls once per frame. With timeOut 120, data arriving after 30 seconds leaves m_time at
		// about 30, so the check below passes.
		while (string.IsNullOrEmpty(LegoAPI.instance.BillboardVideos) && m_time < timeOut) {
			m_time += Time.deltaTime;
			yield return 0;
		}
		
		if (m_time < timeOut) {
			// A false result from SetData ends the coroutine silently, with no log.
			if(SetData(LegoAPI.instance.BillboardVideos))
			{
				m_time = 0.0f;
				if (!randomVideo) {
					while (m_time < timeOut && MovieManager.instance.GetMovie(m_videos[m_videos.Count - 1]) == null) {
						// Intro does not advance m_time, so for Intro this loop waits for the
						// movie without a limit.
						if(type != VideoType.Intro)
						{
							m_time += Time.deltaTime;
						}
						yield return 0;
					}

					if (m_time < timeOut)
					{
						StartCoroutine("LoadMovie", MovieManager.instance.GetMovie(m_videos[m_videos.Count - 1]));
					}
					else
					{
						Application.ExternalCall("DebugLog", "Timeout loading video !");
						Debug.LogWarning("Timeout loading video !");
					}
				}
				else {
					// Range with int arguments excludes the upper bound. With 3 videos the index
					// is 0, 1 or 2.
					int index = UnityEngine.Random.Range(0, m_videos.Count); 
					while (m_time < timeOut && MovieManager.instance.GetMovie(m_videos[index]) == null) {
						if(type != VideoType.Intro)
						{
							m_time += Time.deltaTime;
						}

						yield return 0;
					}
					
					if (m_time < timeOut)
					{
						StartCoroutine("LoadMovie", MovieManager.instance.GetMovie(m_videos[index]));
					}
					else
					{
						Application.ExternalCall("DebugLog", "Timeout loading video !");
						Debug.LogWarning("MovieManager Timeout loading video !");
					}
				}
			}
		}
		else
		{
			Application.ExternalCall("DebugLog", "no xml billboard videos data found !");
			Debug.LogWarning("no xml billboard videos data found !");
		}

		yield return 0;
	}
	
	/// <summary>
	/// Called only with a movie from MovieManager. It waits, without a timeout, until the movie can
	/// play, then binds the movie as both the material texture and the audio clip source.
	/// </summary>
	IEnumerator LoadMovie(MovieTexture movie)
	{
		if (movie != null) {
  			m_movie = movie;
			
			while (!movie.isReadyToPlay) {
				yield return 0;
			}
			
			m_movie.loop = true;
			
   			// The clip is assigned for every type, but PlayMovie starts it only for Intro.
   			audio.clip = m_movie.audioClip;
			
   			// If Unlit/Texture can't be found, a new Diffuse material replaces the renderer's
   			// material instead.
   			var shader = Shader.Find("Unlit/Texture");
			if (shader != null) {
				renderer.material.shader = shader;
			}
			else {
	    		renderer.material = new Material(Shader.Find("Diffuse"));
			}
			
  			renderer.material.mainTexture = m_movie;

			if(type == VideoType.Intro)
			{
				GetComponentInChildren<UISprite>().enabled = true;
			}
			
   			// Enables the renderer for every type, not only for Intro.
   			renderer.enabled = true;
    		
   			PlayMovie();
		}
		else
		{
			Application.ExternalCall("DebugLog", "Can't load video !");
			Debug.LogWarning("Can't load video !");
		}
	}

	void Update() {
		if (null != audio) {
			audio.mute = AudioManager.instance.IsMute();
		}
	}

	public bool IsReady() {
 		return null != m_movie && m_movie.isReadyToPlay;
	}

	/// <summary>
	/// Stops and then restarts the movie, so a second call plays it from the beginning. It expects
	/// m_movie to have been set by LoadMovie.
	/// </summary>
	public void PlayMovie() {
		if(m_movie.isPlaying)
			m_movie.Stop();
		m_movie.Play();

		if(type == VideoType.Intro)
		{
			audio.Play();
		}
	}
}
