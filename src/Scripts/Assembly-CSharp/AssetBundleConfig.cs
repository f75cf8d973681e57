/*
 * Reads and writes asset-bundle manifests as XML. Save serializes a manifest to manifest.xml under
 * the streaming-assets folder for a target. The LoadManifest overloads and LoadLicense parse byte
 * arrays through readers built by CreateReaderSettings, which prohibit DTDs and clear the
 * resolver.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public static class AssetBundleConfig {
	
	public const string MANIFEST_FILE = "manifest.xml";
	
	public static void Save (AssetBundleManifest manifest, string target) {
		// For target "T" the file is <streamingAssets>/T/manifest.xml, and FileMode.Create
		// overwrites any existing file.
		string path = Path.Combine(Path.Combine(Application.streamingAssetsPath, target), MANIFEST_FILE);
		using (FileStream stream = new FileStream(path, FileMode.Create)) {
			XmlSerializer serializer = new XmlSerializer(typeof(AssetBundleManifest));
			serializer.Serialize (stream, manifest);
		}
	}
	
	public static AssetBundleManifest LoadManifest(TextAsset asset) {
		if(null != asset) {
			return LoadManifest(asset.bytes);
		}
		else {
			// A null asset yields null instead of throwing.
			return null;
		}
	}
	
	public static AssetBundleManifest LoadManifest(byte[] bytes) {
		using (StreamReader stream = new StreamReader(new MemoryStream(bytes)))
		using (XmlReader reader = XmlReader.Create(stream, CreateReaderSettings())) {
			// The root is named "Bundles" explicitly, matching the XmlRoot on AssetBundleManifest.
			XmlRootAttribute xmlRoot = new XmlRootAttribute("Bundles");
			xmlRoot.IsNullable = true;
			XmlSerializer serializer = new XmlSerializer(typeof(AssetBundleManifest),xmlRoot);
			// `as` yields null on a type mismatch, so callers must check for null, as
			// AuthorizeCaching does for the license.
			AssetBundleManifest manifest = serializer.Deserialize(reader) as AssetBundleManifest;
			return manifest;
		}
	}
	
	// gets license for licensing redistribution of manifest
	public static CachingLicense LoadLicense(byte[] bytes) {
		using (StreamReader stream = new StreamReader(new MemoryStream(bytes)))
		using (XmlReader reader = XmlReader.Create(stream, CreateReaderSettings())) {
			XmlRootAttribute xmlRoot = new XmlRootAttribute("License");
			xmlRoot.IsNullable = true;
			XmlSerializer serializer = new XmlSerializer(typeof(CachingLicense), xmlRoot);
			CachingLicense license = serializer.Deserialize(reader) as CachingLicense;
			return license;
		}
	}

	// reader settings that refuse DTDs and external entities in downloaded xml
	static XmlReaderSettings CreateReaderSettings() {
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ProhibitDtd = true;
		// With a null resolver, external resources referenced by the XML are not fetched.
		settings.XmlResolver = null;
		return settings;
	}

}
