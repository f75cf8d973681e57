using System;

namespace AnimationOrTween {
	
	// Action to take when the tweening has finished.
	public enum DisableCondition {
		/// <summary>
		/// Signs match Direction: -1 after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
