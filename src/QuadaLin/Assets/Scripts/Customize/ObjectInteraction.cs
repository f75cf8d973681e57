/*
 * Base for input components that drive one InteractableObject's position through target.
 */
using UnityEngine;

public abstract class ObjectInteraction : MonoBehaviour {
	public InteractableObject target;
}
