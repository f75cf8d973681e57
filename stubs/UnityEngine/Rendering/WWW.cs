// Stand-in for UnityEngine.WWW, Caching and AssetBundle: a request goes to the in-process stand-in that serves its host, any other address fails as offline.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		// What a server stand-in answers.
		public sealed class Response
		{
			public byte[] bytes = new byte[0];
			public string error;
			public AssetBundle assetBundle;
		}

		// Server stand-ins register here; the first that answers (non-null) serves the request.
		internal static readonly List<Func<WWW, Response>> handlers = new List<Func<WWW, Response>>();

		readonly int m_frame = Time.frameCount;
		readonly Response m_response;
		MovieTexture m_movie;
		internal readonly byte[] postData;
		internal int version = -1;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			this.postData = postData;
			m_response = handlers.Select(h => h(this)).FirstOrDefault(r => r != null) ?? Offline(url);
		}

		static Response Offline(string url)
		{
			Uri uri;
			string host = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.Host : url;
			return new Response { error = "Couldn't resolve host '" + host + "'" };
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var request = new WWW(url);
			request.version = version;
			return request;
		}

		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		public string url { get; private set; }
		// Answers arrive in the frame after the request, as a download would.
		public bool isDone { get { return Time.frameCount > m_frame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_response.error : null; } }
		public byte[] bytes { get { return isDone && m_response.error == null ? m_response.bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return isDone ? m_response.assetBundle : null; } }
		public MovieTexture movie
		{
			get
			{
				if (m_movie == null && isDone && m_response.error == null) m_movie = new MovieTexture(url);
				return m_movie;
			}
		}

		public void Dispose() { }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		// No licence signature can be checked here, so none is accepted.
		public static bool Authorize(string name, string domain, long size, string signature) { return false; }
		public static bool Authorize(string name, string domain, long size, int expiration, string signature) { return false; }
	}

	public sealed class AssetBundle : Object
	{
		readonly List<Object> m_assets;
		internal AssetBundle(string name, IEnumerable<Object> assets) { this.name = name; m_assets = assets.ToList(); }

		public Object[] LoadAll() { return m_assets.ToArray(); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object a in m_assets) a.m_destroyed = true;
			m_destroyed = true;
		}
	}
}
