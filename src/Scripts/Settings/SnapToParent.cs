/*
 * Moves this object every LateUpdate using the first camera found on the "GUI" layer. It converts
 * the parent's world position to a screen point and back to a world point through that camera.
 */
using UnityEngine;

public class SnapToParent : MonoBehaviour {

    Camera _cam;

    void Start() {
        // Runs only once, in Start. A GUI-layer camera created later is not found, and LateUpdate
        // does nothing while _cam is null.
        var cams = Camera.allCameras;
        foreach (var camera in cams) {
            if (camera.gameObject.layer == LayerMask.NameToLayer("GUI")) {
                _cam = camera;
                break;
            }
        }
    }

    void LateUpdate() {
        if (_cam != null) {
            transform.position = _cam.ScreenToWorldPoint(_cam.WorldToScreenPoint(transform.parent.position));
        }
    }
}
