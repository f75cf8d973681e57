using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** Controller to load and reference asset bundles */
public class AssetBundleController : IndestructibleSingletonBehaviour<AssetBundleController> {

	AssetBundleManifest _manifest;
	Dictionary<string, AssetBundleRef> _bundles = new Dictionary<string, AssetBundleRef>();
	
	string _status = "Init";
	string _errorString = string.Empty;

	public Dictionary<string, AssetBundleRef> bundles {
		get {
			return _bundles;
		}
	}
	
	public AssetBundleManifest manifest {
		get {
			return _manifest;
		}
	}
	
	public string status {
		get {
			return _status;
		}
	}
	
	public string error {
		get {
			return _errorString;
		}
	}
	
	/// <summary>
	/// The caching license must be obtained before the manifest. Each config variable is polled
	/// once per frame until it is ready.
	/// </summary>
	IEnumerator Start () {
		// CDN License must be obtained first and cached for redistribution before anything else
		while(!LegoAPI.instance.IsConfigVariableReady("cachingLicenseURI")) {
			_status = "Waiting for cachingLicenseURI to be loaded";
			yield return 0;
		}
		yield return StartCoroutine(AuthorizeCaching(LegoAPI.instance.GetConfigVariable("cachingLicenseURI")));

		while(!LegoAPI.instance.IsConfigVariableReady("manifestURI")) {
			_status = "Waiting for manifest uri to be loaded";
			yield return 0;
		}

		yield return StartCoroutine(LoadManifest(LegoAPI.instance.GetConfigVariable("manifestURI")));
	}
	
	//on disable we need to remove all bundles
	void OnDisable() {
		// Also destroys every object loaded from the bundles, because the default
		// unloadAllLoadedObjects is true.
		UnloadAllBundles();
	}

	/** Acquires a caching license and authorizes the cache with it */
	public IEnumerator AuthorizeCaching(string uri) {
		using (WWW www = new WWW(uri)) {
			_status = "Downloading caching license";
			// waits until license file is loaded completely 
			yield return www;
			
			// On a download error no authorization is attempted, and only the error string records
			// it.
			if(!string.IsNullOrEmpty(www.error)) {
				_errorString = www.error;
				Debug.LogError(www.error);
				yield break;
			}
			
			CachingLicense license = AssetBundleConfig.LoadLicense(www.bytes);

			if(null != license) {
				// A positive expiration selects the overload that takes an expiry. Zero or a
				// negative value selects the overload without one.
				if(0 < license.expiration) {
					// caching license has an expiration date
					Caching.Authorize(license.name, license.domain, license.size, license.expiration, license.signature);
				} else {
					// caching license has no expiration date
					Caching.Authorize(license.name, license.domain, license.size, license.signature);
				}
			} else {
				_errorString = "Unable to parse license file";
				Debug.LogError(_errorString);
			}
		}
	}
	
	/** load the manifest file which contains a reference to all the asset bundles ready for download */
	public IEnumerator LoadManifest(string uri) {
		using (WWW www = new WWW(uri)) {
			
			_status = "Downloading manifest";

			// waits until manifest file is loaded completely 
			yield return www;
			
			// On error _manifest stays null, and LoadBundle keeps waiting for as long as it does.
			if(!string.IsNullOrEmpty(www.error)) {
				_errorString = www.error;
				Debug.LogError(www.error);
				yield break;
			}
			
			// load manifest from aggregate bytes
			_manifest = AssetBundleConfig.LoadManifest(www.bytes);
		}
		yield return 0;
	}

	/** download a bundle by name and background cache it from cdn */
	public IEnumerator LoadBundle(string bundleName) {
		// we must wait until the manifest is loaded
		if(null == manifest) {
			Debug.Log ("Waiting for manifest before downloading bundle '" + bundleName + "'");
			while(null == manifest) { yield return 0; }
		}

		//wait until the client caching is ready
		while(!Caching.ready) { yield return 0; }
	
		AssetBundleRef bundleRef;
		// A repeated request waits on the first download instead of starting another. A ref
		// already in the Failure state returns at once.
		if(_bundles.ContainsKey(bundleName)) {
			// if such a bundle exists in our library reference list, return and indicate so.
			bundleRef = _bundles[bundleName];
			this._status = "Loading '" + bundleName + "'";
			Debug.Log("Waiting for '"+bundleName+"'");
			while(bundleRef.state == BundleDownloadState.InProgress) {
				yield return 0;
			}
		} else {
			// if the bundle doesnt exist, lets try to load it from our asset bundle manifest

			AssetBundleData data = manifest.GetData(bundleName);
			
			// in case the manifest doesn't contain the bundle or version is 
			// unspecify the default is 0
			int version = 0;
			
			// For a name the manifest does not list, GetData returns a default with version 0 and
			// the uri name + ".unity3d".
			if(null != data) {
				version = data.version;
			} else {
				Debug.LogWarning("Manifest file does not contain version information for '" + bundleName + "'; using version 0");
			}
			
			// start downloading the bundle
			using(WWW www = WWW.LoadFromCacheOrDownload(data.uri, version)) {

				// The ref is registered before the first yield, so concurrent LoadBundle calls for
				// the same name wait on it.
				bundleRef = new AssetBundleRef(bundleName);
				bundleRef.state = BundleDownloadState.InProgress;
				_bundles.Add(bundleName, bundleRef);
				
				// waits until bundle is downloaded and loaded
				// if it was cached it should be almost instant
				_status = "Downloading '" + bundleName + "'";
				Debug.Log("Loading '"+bundleName+"'");
				while(!www.isDone) {
					// Mirrors the download progress from 0 to 1 so GetProgressForBundles can
					// weight it by size.
					bundleRef.progress = www.progress;
					yield return 0;
				}

				// encountered errored
				if(!string.IsNullOrEmpty(www.error)) {
					// A failed ref stays in _bundles, so later requests for that name do not retry
					// until UnloadBundle removes it.
					bundleRef.error = www.error;
					bundleRef.state = BundleDownloadState.Failure;
					Debug.LogError(www.error);
					yield break;
				}

				// now that we have the loaded asset
				AssetBundle bundle = www.assetBundle;
				// workaround for prefabs not loading all assets temporary
				bundle.LoadAll();
				
				// if all things goes well
				// update our bundled reference states and assign the downloaded asset bundle
				// to the bundle reference object
				bundleRef.progress = 1f;
				// These fields are set only after loading succeeds, so Success always comes with a
				// non-null assetBundle.
				bundleRef.error = string.Empty;
				bundleRef.state = BundleDownloadState.Success;
				bundleRef.assetBundle = bundle;

			}
		}
	}
	
	/** Unload an asset bundle by name, optionally with the objects loaded from it */
	public bool UnloadBundle(string bundleName, bool unloadAllLoadedObjects = true) {
		// Returns false for a name that was never loaded or has already been unloaded.
		if(_bundles.ContainsKey(bundleName)) {
			Debug.Log("Unloading '"+bundleName+"'");

			// unloaded resources created by an asset bundle if and only
			// if the asset bundle is still loaded, in which we need to call Unload
			// this precaution is needed since the bundle may be destroyed
			// before unloading it's assets
			if(null != _bundles[bundleName].assetBundle) {
				_bundles[bundleName].assetBundle.Unload(unloadAllLoadedObjects);
				_bundles[bundleName].assetBundle = null;
			}
			_bundles.Remove(bundleName);
			return true;
		}
		return false;
	}

	/** Unload all asset bundles, if unloadAllLoadedObjects is true then anything
	 * loaded from them is destroyed too */
	public void UnloadAllBundles(bool unloadAllLoadedObjects = true) {
		// The dictionary is cleared after the loop, because removing entries during foreach would
		// throw.
		foreach(KeyValuePair<string, AssetBundleRef> bundle in _bundles) {
			if(null != bundle.Value.assetBundle) {
				bundle.Value.assetBundle.Unload(unloadAllLoadedObjects);
				bundle.Value.assetBundle = null;
			}
		}
		_bundles.Clear();
	}
	
	// compute size of total bundles and compare to specified size
	public float GetProgressForBundles(string[] bundles) {
		// Progress is weighted by size. For example, A (size 100) at 0.5 and B (size 300) at 1
		// give (50 + 300) / 400 = 0.875.
		long total = GetSizeForBundles(bundles);
		long progress = 0;

		// Covers an unloaded manifest and an all-zero size total, and avoids dividing by zero.
		if(total <= 0) { return 0f; }

		for(int i = 0; i < bundles.Length; ++i) {
			// A bundle that has not been requested yet counts as zero progress.
			if(_bundles.ContainsKey(bundles[i])) {
				AssetBundleRef bundleRef = _bundles[bundles[i]];
				progress += (long)(bundleRef.progress * manifest.GetData(bundles[i]).size);
			}
		}
		return (float)((double)progress / (double)total);
	}

	// load all bundles in list of bundles downloaded size
	public long GetSizeForBundles(string[] bundles) {
		if(null == manifest) {
			Debug.LogError("Manifest is not loaded unable to calculate bundle sizes");
			return 0;
		}

		long total = 0;
		for(int i = 0; i < bundles.Length; ++i) {
			AssetBundleData data = _manifest.GetData(bundles[i]);
			// A bundle the manifest does not list contributes size 0.
			if(null != data) { total += data.size; }
		}
		return total;
	}
}
