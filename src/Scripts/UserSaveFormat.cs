/*
 * Formats that user data can be saved in: XML, JSON or prefs.
 */
using UnityEngine;

public enum UserSaveFormat {
	Xml,
	Json,
	Prefs
}
