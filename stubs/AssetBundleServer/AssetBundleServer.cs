// Stand-in for the asset-bundle and video server (caching licence, manifest, bundles, billboard videos): serves the files of a folder that a test or the example names, in process; nothing otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AssetBundleServer
{
	static readonly Dictionary<string, string> s_folders = new Dictionary<string, string>();
	static bool s_registered;

	// Requests under baseUrl get the file of folder at the rest of the address; a ".unity3d" file comes as a bundle holding it as a TextAsset.
	public static void Serve(string baseUrl, string folder)
	{
		if (!s_registered)
		{
			WWW.handlers.Add(Answer);
			s_registered = true;
		}
		s_folders[baseUrl.TrimEnd('/') + "/"] = Path.GetFullPath(folder);
	}

	public static void Stop()
	{
		s_folders.Clear();
	}

	static WWW.Response Answer(WWW request)
	{
		foreach (KeyValuePair<string, string> served in s_folders)
		{
			if (!request.url.StartsWith(served.Key, StringComparison.OrdinalIgnoreCase)) continue;
			string relative = Uri.UnescapeDataString(request.url.Substring(served.Key.Length).Split('?')[0]);
			string path = Path.GetFullPath(Path.Combine(served.Value, relative));
			if (!path.StartsWith(served.Value + Path.DirectorySeparatorChar) || !File.Exists(path))
				return new WWW.Response { error = "404 Not Found" };
			var response = new WWW.Response { bytes = File.ReadAllBytes(path) };
			if (path.EndsWith(".unity3d", StringComparison.OrdinalIgnoreCase))
			{
				string name = Path.GetFileNameWithoutExtension(path);
				response.assetBundle = new AssetBundle(name, new UnityEngine.Object[] { new TextAsset(name, response.bytes) });
			}
			return response;
		}
		return null;
	}
}
