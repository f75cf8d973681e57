// Stand-in for NGUI's example script LoadLevelOnClick (Tasharen Entertainment): loads a level when clicked.
using UnityEngine;

public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(levelName)) Application.LoadLevel(levelName);
	}
}
