/*
 * On Start, creates a Zirconia checker named after this GameObject and asks it to check the
 * license. The result arrives as a string in OnZirconiaCallback, which only logs it.
 */
using UnityEngine;
using System;

public class InitZirconia : MonoBehaviour {
	Zirconia zirconia;

	void Start () {
		Debug.Log("TESTING FOR SAMSUNG");
		zirconia = new Zirconia( this.gameObject.name );
		Debug.Log("############# Zirconia Initialized");
		zirconia.CheckLicense(false, false );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnZirconiaCallback(string str){
		// Convert.ToInt32 throws on a non-numeric string. A code of 0 is logged as licensed and
		// any other as not licensed.
		int zirconiaRes=Convert.ToInt32(str);
		if (zirconiaRes==0)
		{
			Debug.Log("The Application is Licensed - Return Code: "+str);
		}
		else
		{
			Debug.Log("The Application is NOT Licensed - Return Code: "+str);
		}
	}
}
