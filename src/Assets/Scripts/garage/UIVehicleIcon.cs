/*
 * Writes a category's progress as label text; for example, current 3, total 10 and category 2 give
 * "3/10[part2]".
 */
using UnityEngine;

public class UIVehicleIcon : MonoBehaviour 
{
	public UISprite lockedIcon;
	public GameObject UIProgress;
	public GameObject position;

	public void SetProgress(int current, int total, VehicleType category)
	{
		UIProgress.GetComponentInChildren<UILabel>().text = current.ToString() + "/" + total.ToString() + "[part" + (int)category + "]";
	}
}
