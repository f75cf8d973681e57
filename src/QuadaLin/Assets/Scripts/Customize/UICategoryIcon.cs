/*
 * Holds a reference to a category icon sprite and has no behaviour.
 */
using UnityEngine;

public class UICategoryIcon : MonoBehaviour {

    public UISprite categoryIcon;
}
