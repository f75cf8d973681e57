/*
 * Wraps a license check and defines integer status-code constants for it. The constructor stores a
 * game object name that CheckLicense hands on to ZirconiaService. Teminate and SetBogusIMEI have
 * empty bodies, and IsWorking and DeleteLicense return false.
 */
using UnityEngine;

public class Zirconia
{
	
	public const int EZIRCONIA_SUCCESS = 0;
	public const int EZIRCONIA_NOT_PURCHASED = 11;
	public const int EZIRCONIA_CLIENT_MISMATCH = 21;
	public const int EZIRCONIA_VERSION_MISMATCH = 22;
	public const int EZIRCONIA_INVALID_VALUE = 23;
	public const int EZIRCONIA_LICENSE_MISMATCH = 50;
	public const int EZIRCONIA_RECEIVE_FAILED = 61;
	public const int EZIRCONIA_SEND_FAILED = 62;
	public const int EZIRCONIA_SERVER_MISMATCH = 71;
	public const int EZIRCONIA_KEY_CREATION_FAILED = 81;
	public const int EZIRCONIA_APPLICATION_MODIFIED = 82;
	public const int EZIRCONIA_CANNOT_CHECK = 31;

	bool ignoreAdClass=false;
	string gameObjectName;

	public Zirconia (string gameObjectName)
	{
		this.gameObjectName = gameObjectName;
	}

	public void CheckLicense (bool checkLocalOnly, bool dontUseThread)
	{
		// Nothing is returned here, and only the stored name and checkLocalOnly are passed to
		// ZirconiaService.
		ZirconiaService.CheckLicense(gameObjectName, checkLocalOnly);
	}

	public void Teminate ()
	{
	}

	public bool IsWorking ()
	{
		return false;
	}

	public bool DeleteLicense ()
	{
		return false;
	}

	public void SetBogusIMEI (string bogusIMEI)
	{
	}
}
