/*
 * On click, asks the hosting page to open the login popup.
 */
using UnityEngine;

public class ShowLoginPopup : MonoBehaviour
{
	private void OnClick() 
	{	
		Application.ExternalCall("showLegoLogin", string.Empty);
	}
}
