using UnityEngine;

/** Reference for an asset bundle and it's state, it also hold additional meta info */
public class AssetBundleRef
{
	public string name;
	public AssetBundle assetBundle;
	public BundleDownloadState state;
	public float progress;
	public string error;
	
	/// <summary>
	/// The other fields start at their defaults: state is the enum's zero value, progress is 0 and
	/// error is null.
	/// </summary>
	public AssetBundleRef(string name) {
		this.name = name;
	}
}
