/*
 * Base for minigame tutorials: Next advances popups, CompleteTutorial records completion.
 */
using UnityEngine;

public abstract class MinigameTutorial : MonoBehaviour {
	public abstract void Next();
	public abstract void CompleteTutorial();
}
