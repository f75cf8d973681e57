/*
 * Component whose only member is an empty per-frame Update.
 */
using UnityEngine;

public class BackButtonHandling : MonoBehaviour {
	void Update () {
    }
}
