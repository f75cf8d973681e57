/*
 * Holds the unlock button reference for a neighborhood's UI; Neighborhood shows or hides this
 * object as a whole.
 */
using UnityEngine;

public class UINeighborhood : MonoBehaviour 
{
    public UIButtonMessage unlockButton;
}
