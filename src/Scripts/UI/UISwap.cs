/*
 * Shows either the first or the second object: Swap(true) shows the second, Swap(false) shows the
 * first, and Hide turns both off.
 */
using UnityEngine;

public class UISwap : MonoBehaviour 
{	
	public GameObject firstObj;
	public GameObject secondObj;

	void Awake()
	{
		firstObj.SetActive (true);
	}

	public void Swap(bool result)
	{
		if (result) 
		{
			firstObj.SetActive (false);
			secondObj.SetActive (true);
		} 
		else 
		{
			secondObj.SetActive (false);
			firstObj.SetActive (true);
		}
		
	}
	
	public void Hide()
	{
		firstObj.SetActive (false);
		secondObj.SetActive (false);
	}
}
