using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class MovieManager : IndestructibleSingletonBehaviour<MovieManager>
{
	public enum VideoType
	{
		Minigame,
		Trailer,
		Intro
	};
	
    /// <summary>
    /// Keyed by the URL taken from the XML text; each value is an empty MovieTexture placeholder
    /// until that URL's download finishes.
    /// </summary>
    private Dictionary<string, MovieTexture> m_movies = new Dictionary<string, MovieTexture>();
    private float m_dlProgress = 0;
	
	private float m_time = 0;
	/// <summary>
	/// Seconds of scaled game time, accumulated from Time.deltaTime, so 300 is five minutes at a
	/// time scale of 1.
	/// </summary>
	private float timeOut = 300;

    protected override void Awake()
    {
        base.Awake();
        if (!GameController.isStandAlone())
            StartCoroutine("LoadingVideo");
    }

    /// <summary>
    /// Every download resets this value to 0 when it starts and overwrites it while it runs, so
    /// with several URLs the value follows the most recent writer.
    /// </summary>
    public float DownloadProgress { get { return Mathf.Clamp01(m_dlProgress); } }

    public bool SetData(string xml)
    {
        var doc = new XmlDocument();
        doc.XmlResolver = null;
        // With no resolver, LoadXml does not fetch external entities or DTDs; malformed XML throws
        // out of SetData.
        doc.LoadXml(xml);
		
		for (int i = System.Enum.GetValues(typeof(VideoType)).Length - 1; i >= 0; --i) 
		{
	        XmlNodeList billboards = doc.SelectNodes("//videos/" + ((VideoType)i).ToString().ToLower() + "/*");
	
	        foreach (XmlNode node in billboards)
	        {
				Application.ExternalCall("DebugLog", new object[]{"MovieManager MovieBillboard: videos loaded: { " + node.Name + " : " + node.InnerText + "}" });
	            Debug.LogError("MovieBillboard: videos loaded: { " + node.Name + " : " + node.InnerText + "}");
	            if (!m_movies.ContainsKey(node.InnerText))
	                m_movies.Add(node.InnerText, new MovieTexture());
	        }
		}
		
        // m_movies is never cleared, so entries left from earlier calls also count toward this
        // result.
        if (m_movies.Count <= 0)
        {
			Application.ExternalCall("DebugLog", new object[]{"MovieManager MovieBillboard: no videos loaded"});
            Debug.LogError("MovieBillboard: no videos loaded");
            return false;
        }

        return true;
    }

    public MovieTexture GetMovie(string url)
    {
        if (m_movies.ContainsKey(url))
            return m_movies[url];
        return null;
    }
    
    private IEnumerator LoadingVideo()
	{
		m_time = 0;
		// Polls once per frame until the XML string arrives or the timeout is reached.
		while (string.IsNullOrEmpty(LegoAPI.instance.BillboardVideos) && m_time < timeOut)
		{
			m_time += Time.deltaTime;
			yield return 0;
		}
		if(m_time < timeOut)
		{
			if(SetData(LegoAPI.instance.BillboardVideos))
	        {
	            foreach (KeyValuePair<string, MovieTexture> pair in m_movies)
	            {
	                // Each URL gets its own coroutine, and all of them run at the same time.
	                StartCoroutine("DownloadMovie", pair.Key);
	            }
	        }
		}
		else
		{
			Application.ExternalCall("DebugLog", new object[]{"MovieManager MovieBillboard: no xml billboard videos data found !"});
			Debug.LogError("no xml billboard videos data found !");
		}

		yield return 0;
	}
    
    private IEnumerator DownloadMovie(string url)
    {
        m_dlProgress = 0;

        using (WWW www = new WWW(url))
        {
			Application.ExternalCall("DebugLog", new object[]{"MovieManager DownloadMovie: " + url});
            while (!www.isDone)
            {
                m_dlProgress = www.progress;
				Application.ExternalCall("DebugLog", new object[]{"MovieManager DownloadMovieProgress: " + (www.progress *100f)});
                yield return 0;
            }
			
			Application.ExternalCall("DebugLog", new object[]{"MovieManager is done: " + www.isDone});

            if (!string.IsNullOrEmpty(www.error))
            {
				Application.ExternalCall("DebugLog", new object[]{www.error});
                Debug.LogError(www.error);
            }

            if (m_movies.ContainsKey(url))
                m_movies[url] = www.movie;
            else
                m_movies.Add(url, www.movie);
        }
    }
}
