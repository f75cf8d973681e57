// Stand-in for the LEGO ID SDK's LegoIDServices: the app-version service; with no server here it is ready only when a test says so.
using UnityEngine;

public class LegoIDServices : MonoBehaviour
{
	public bool ready;
	public string retired = string.Empty;
	public string version = string.Empty;
}
