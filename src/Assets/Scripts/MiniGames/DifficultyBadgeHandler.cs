using UnityEngine;

public class DifficultyBadgeHandler : MonoBehaviour
{
	public void EnableDifficulty(bool enabled)
	{
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
		{
			sprite.color = enabled ? Color.white : Color.gray;
		}
	}
}
