using UnityEngine;

public class UISetColor : MonoBehaviour
{
	void SetColor(Color color)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}
}
