using System.Collections.Generic;
using System.Xml.Serialization;

/** Represents the manifest of asset bundles housed in the server, the game
 * load the manifest and reconcile the its caching version with the server
 * to continously update and download new content */
[XmlRoot("Bundles")]
public class AssetBundleManifest {
	[XmlElement("Bundle", typeof(AssetBundleData))]
	public List<AssetBundleData> bundles = new List<AssetBundleData>();
	
	/// <summary>
	/// Returns the first entry with a matching name. An unknown name gets a new default entry that
	/// is not added to the list.
	/// </summary>
	public AssetBundleData GetData(string bundle) {
		for(int i = 0; i < bundles.Count; ++i) {
			if(bundles[i].name == bundle) {
				return bundles[i];
			}
		}
		return new AssetBundleData(bundle, 0, bundle + ".unity3d");
	}
	
	/// <summary>
	/// Replaces the first entry with the same name, or appends when there is none.
	/// </summary>
	public void SetData(AssetBundleData data) {
		for(int i = 0; i < bundles.Count; ++i) {
			if(bundles[i].name == data.name) {
				bundles[i] = data;
				return;
			}
		}
		bundles.Add(data);
	}
	
	public void SetVersion(string bundle, int version) {
		// Works for unknown names too: the default from GetData is appended by SetData.
		AssetBundleData data = GetData(bundle);
		data.version = version;
		SetData(data);
	}
	
	public void SetSize(string bundle, long size) {
		AssetBundleData data = GetData(bundle);
		data.size = size;
		SetData(data);
	}
}

[XmlRoot("Bundle")]
public class AssetBundleData{
	[XmlAttribute("name")]
	public string name;
	[XmlAttribute("version")]
	public int version;
	[XmlAttribute("size")]
	public long size;
	/// <summary>
	/// The uri is stored as the element's text, not as an attribute.
	/// </summary>
	[XmlText(typeof(string))]
	public string uri;
	
	public AssetBundleData() {}
	
	public AssetBundleData(string name, int version, string uri) {
		this.name = name;
		this.version = version;
		this.uri = uri;
	}
}

// Xml serializer pseudo-file for caching license
[XmlRoot("License")]
public class CachingLicense{
	public string name;
	public string domain;
	public long size;
	/// <summary>
	/// A positive value makes AuthorizeCaching use the overload with an expiry.
	/// </summary>
	public int expiration;
	public string signature;

}
