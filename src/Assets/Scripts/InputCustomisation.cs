/*
 * Turns a left click on an object in the given layer into a "Selected" broadcast. It then ignores
 * clicks until an "Unselected" event sets focus back to true.
 */
using UnityEngine;

public class InputCustomisation : MonoBehaviour {

    public LayerMask layer;
    public KeyboardCamera m_keyBoardCamera;

    public bool focus = true;

    private bool m_input = true;

    private void Awake() {
        Messenger.AddListener("Unselected", OnFocus);
        if (!m_keyBoardCamera) {
            m_keyBoardCamera = FindObjectOfType( typeof(KeyboardCamera) ) as KeyboardCamera;
        }
    }

    private void OnDestroy() {
        Messenger.RemoveListener("Unselected", OnFocus);
    }

    private void OnFocus() {
        focus = true;
    }

    void Update () {
        // Clicks are skipped while the keyboard camera reports that the pointer is hovering, and
        // no ray is cast for them.
        if (Input.GetMouseButtonDown(0) && focus && !m_keyBoardCamera.isHover) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layer.value)) {
                focus = false;
                Messenger<GameObject>.Broadcast("Selected", hit.transform.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }
}
