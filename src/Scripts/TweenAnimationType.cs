/*
 * Tween animation kinds such as flips, rolls and slides, numbered from zero.
 */
using UnityEngine;

public enum TweenAnimationType {
	Frontflip,
	Roll,
	PoleJump,
	SlideUnderBelly,
	SlideOverBelly,
	SlideUnderBack,
	SlideOverBack,
	HandStandFlip,
	HandStandSideFlip,
	JumpRoll,
	JumpSingleHand
}
