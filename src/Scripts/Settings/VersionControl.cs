using System;
using UnityEngine;

public class VersionControl : MonoBehaviour
{
	bool isAndroidVersionChecked = false;
	
	void Update()
	{
	}

	void VerifyAndroidVersion()
	{
		LegoIDServices _idServices = GameObject.Find("LegoID").GetComponent<LegoIDServices>();
		string _currentApkVersionNumber = ApkVersion.instance.versionName;
		
		if(_idServices.ready)
		{
			//Checks to see if this version of the APK is retired
			if(_currentApkVersionNumber.Equals(_idServices.retired, StringComparison.Ordinal))
			{
				Debug.Log("This app is no longer being maintained by The LEGO Group. Please delete it from your device.");
			}
			else
			{
				//Check to see if has a lesser version number from server
				
				string[] _apkVersionNumberArray = (_currentApkVersionNumber).Split(new char[] {'.'});
				string[] _serverApkVersionNumberArray = (_idServices.version).Split(new char[] {'.'});
				
				// Parts are compared left to right as integers, and the first difference decides.
				// For 1.10 against 1.9, 10 > 9, so no upgrade message. Local parts beyond the
				// server's count are ignored, and a non-numeric part makes Convert throw.
				for (int i = 0; i < _apkVersionNumberArray.Length; i++) 
				{
					if (!_apkVersionNumberArray[i].Equals(".", StringComparison.Ordinal)) // If this is actually a number from the version instead of a "."
					{
						if(i < _serverApkVersionNumberArray.Length) // Ensure index is not out of range
						{
							// Check if numbers of _apkVersionNumberArray are smaller than _serverApkVersionNumberArray
							if(Convert.ToInt32(_apkVersionNumberArray[i]) < Convert.ToInt32(_serverApkVersionNumberArray[i]))
							{
								Debug.Log("New features have been added to this app. Please upgrade your app through your store.");
								break; // exit loop
							}
							else if(Convert.ToInt32(_apkVersionNumberArray[i]) > Convert.ToInt32(_serverApkVersionNumberArray[i]))
							{
								break;
							}
						}
					}
				}
			}
		}
	}
	
	void VerifyIOSVersion()
	{
	}
}
