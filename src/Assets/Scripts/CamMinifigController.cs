/*
 * Switches the camera between keyboard control and focusing on a selected object, in answer to the
 * "Selected" and "Unselected" messenger events. Selecting turns off KeyboardCamera input and
 * points an enabled FocusCamera at the target. Unselecting resets the keyboard zoom, turns
 * FocusCamera off and runs Reset. Reset eases the camera back to the pose saved in Start and then
 * turns keyboard input back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CamMinifigController : MonoBehaviour {
    
    private float time;
    public float delay = 0.35f;

    private KeyboardCamera m_keyboardCamera;
    private FocusCamera m_focusCamera;

    private Vector3 pos;
    private Quaternion rot;

    private void Awake() {
        Messenger<GameObject>.AddListener("Selected", OnFocused);
        Messenger.AddListener("Unselected", OnUnfocused);
        m_keyboardCamera = GetComponent<KeyboardCamera>();
        m_focusCamera = GetComponent<FocusCamera>();
    }

    private void OnDestroy() {
        Messenger<GameObject>.RemoveListener("Selected", OnFocused);
        Messenger.RemoveListener("Unselected", OnUnfocused);
    }

    void Start () {
        pos = transform.position;
        rot = transform.rotation;
    }

    private void OnFocused(GameObject target) {
        // Cancels an unfinished Reset so that it cannot turn keyboard input back on during this
        // selection.
        StopAllCoroutines();
        m_keyboardCamera.SendMessage("SetInputEnabled", false, SendMessageOptions.DontRequireReceiver);
        m_focusCamera.target = target.transform;
        m_focusCamera.enabled = true;
    }

    private void OnUnfocused() {
        m_keyboardCamera.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        m_focusCamera.target = null;
        m_focusCamera.enabled = false;
        StartCoroutine("Reset");
    }

    private IEnumerator Reset() {
        // delay 동안 제자리로 서기
        time = 0.0f;
        while (delay > time) {
            time += Time.fixedDeltaTime;
            // Each frame closes fixedDeltaTime*10 of the remaining gap, which is 20% when
            // fixedDeltaTime is 0.02. The loop runs for about delay/fixedDeltaTime frames, so
            // 0.35/0.02 gives 18 frames, whatever the real frame time is.
            transform.position = Vector3.Lerp(transform.position, pos, Time.fixedDeltaTime * 10);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.fixedDeltaTime * 10);
            yield return 0;
        }
        m_keyboardCamera.SendMessage("SetInputEnabled", true, SendMessageOptions.DontRequireReceiver);
    }
}
