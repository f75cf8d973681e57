/*
 * Drives the loading screen: callers set the status text and progress, and choose a layout with
 * SetLoading. The string form with "Preloader" shows the city and starts watching the intro video,
 * whose renderer stays hidden until the movie reports ready. Any other string, or a JobType, hides
 * the intro, the loading time and the city. The JobType form also swaps the background and badge
 * sprites to match the job.
 */
using UnityEngine;
using System.Collections;

public class UILoading : MonoBehaviour
{
	public UILabel statusLabel;
	public UISprite background;
	public UISprite badge;
	public GameObject myCity;
	public GameObject loading;
	public GameObject introVideo;

	UIMaskedProgressBar m_progressBar;

	string m_debugString;
	MovieBillboard m_movie;
	MeshRenderer m_renderer;
	UILoadingTime m_loadingTime;

	public void Awake()
	{
		// When a SceneTransitionController exists this screen deactivates itself, but the rest of
		// Awake still runs and caches its children.
		SceneTransitionController temp = FindObjectOfType(typeof(SceneTransitionController)) as SceneTransitionController; 
		
		if (temp) 
		{
			gameObject.SetActive(false);			
		}
		
		m_progressBar = GetComponentInChildren<UIMaskedProgressBar>();
		m_loadingTime = GetComponentInChildren<UILoadingTime>();

		if (introVideo != null)
		{
			m_renderer = introVideo.GetComponentInChildren<MeshRenderer>();
			m_movie = introVideo.GetComponentInChildren<MovieBillboard>();
		}
	}

	public void SetStatus(string str)
	{
		if (statusLabel) 
		{
			statusLabel.text = str;
		}
	}

	public void SetProgress(float progress)
	{
		if (m_progressBar) 
		{
			m_progressBar.SetProgress(progress);
		}
	}

	public void SetLoading(string type)
	{
		if (type == "Preloader")
		{
			// Hide loading icons for preloader
			if (loading != null)
			{
				// loading must have a parent; the first UISprite found on that parent or under it
				// is disabled.
				loading.transform.parent.GetComponentInChildren<UISprite>().enabled = false;
				loading.SetActive(false);
			}

			// start checking for intro completion
			StartCoroutine("IntroVideoLoading");

			if (myCity != null)
				myCity.SetActive(true);

			// hide normal loading stuff
			if (loading != null)
				loading.SetActive(false);

			if (badge != null)
				badge.gameObject.SetActive(false);
		}
		else
		{
			// hide intro
			if (introVideo != null)
				introVideo.SetActive(false);

			// hide loading time
			if(m_loadingTime != null)
				m_loadingTime.gameObject.SetActive(false);

			// hide city
			if (myCity != null)
				myCity.SetActive(false);

			// show normal loading stuff
			if (loading != null)
				loading.SetActive(true);

			if (background != null)
			{
				background.spriteName = "loadingGeneric";
				background.MakePixelPerfect();
			}
			
			if (badge != null)
			{
				badge.gameObject.SetActive (false);
				badge.MakePixelPerfect();
			}
		}
	}

	public void ShowIntro(bool b)
	{
		// Toggles only the intro's MeshRenderer, so the video object stays active while hidden.
		if(m_renderer)
			m_renderer.enabled = b;
	}

	IEnumerator IntroVideoLoading()
	{
		if(m_movie)
		{
			ShowIntro(false);

			// yield return 0 waits one frame, so readiness is polled every frame until IsReady
			// returns true.
			while(!m_movie.IsReady ())
			{
				yield return 0;
			}

			ShowIntro(true);
		}
	}

	/// <summary>
	/// Unlike the string form, this leaves the loading object and the badge's active state as they
	/// are.
	/// </summary>
	public void SetLoading(JobType type)
	{
		if (introVideo != null)
			introVideo.SetActive(false);

		if(m_loadingTime != null)
			m_loadingTime.gameObject.SetActive(false);

		if (myCity)
			myCity.SetActive(false);

		// Both sprites are required; with either one missing, or for a job type not listed, the
		// sprites keep their current names.
		if (background && badge)
		{
			switch (type)
			{
				case JobType.Police:
					background.spriteName = "loadingChase";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingChase";
					badge.MakePixelPerfect();
					break;
				case JobType.Fire:
					background.spriteName = "loadingFirefighting";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingFirefighting";
					badge.MakePixelPerfect();
					break;
				case JobType.CoastGuard:
					background.spriteName = "loadingCoastguard";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingCoastguard";
					badge.MakePixelPerfect();
					break;
				case JobType.Airport:
					background.spriteName = "loadingAirplane";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingAirplane";
					badge.MakePixelPerfect();
					break;
				case JobType.Racer:
					background.spriteName = "loadingRacing";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingRacing";
					badge.MakePixelPerfect();
					break;
				case JobType.Emergency:
					background.spriteName = "loadingEmergency";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingEmergency";
					badge.MakePixelPerfect();
					break;
				case JobType.Raid:
					background.spriteName = "loadingRaid";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingRaid";
					badge.MakePixelPerfect();
					break;
				case JobType.Arctic:
					background.spriteName = "loadingArctic";
					background.MakePixelPerfect();
					badge.spriteName = "badgeLoadingArctic";
					badge.MakePixelPerfect();
					break;
			}
		}
	}
}
