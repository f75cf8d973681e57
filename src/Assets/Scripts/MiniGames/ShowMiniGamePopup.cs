/*
 * Opens the difficulty popup for its job by broadcasting SetupMinigame, unless the inherited
 * canceled flag is set.
 */
using UnityEngine;

public class ShowMiniGamePopup : UI3DButton 
{
	public JobType type;

	void OnClick() {
		if(!canceled)
			Messenger<JobType>.Broadcast("SetupMinigame", type);
	}
}
