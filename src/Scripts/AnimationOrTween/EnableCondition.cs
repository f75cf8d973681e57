namespace AnimationOrTween {
	// Required condition for tweening to begin.
	public enum EnableCondition {
		/// <summary>
		/// DoNothing is 0, so an unset field defaults to it.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
