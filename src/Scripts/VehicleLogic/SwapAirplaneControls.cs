/*
 * Empty airplane control component. Unlike the arctic and emergency ones, it derives directly from
 * MonoBehaviour.
 */
using UnityEngine;

public class SwapAirplaneControls : MonoBehaviour {
}
