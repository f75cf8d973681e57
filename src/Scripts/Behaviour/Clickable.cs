/*
 * Base for objects that ClickableInput notifies by message when they are clicked.
 */
using UnityEngine;

public abstract class Clickable : MonoBehaviour
{
	protected abstract void OnClick();
}
