using UnityEngine;

public class ApkVersion : MonoBehaviour
{
	public static ApkVersion instance;
	public string versionName;

	void Awake()
	{
		instance = this;
	}
}
