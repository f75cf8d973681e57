/*
 * Clicking cancels the UIConfirmConstruction found under this object's parent.
 */
using UnityEngine;

public class UICancelItem : MonoBehaviour {

    void OnClick() {
        transform.parent.gameObject.GetComponentInChildren<UIConfirmConstruction>().Cancel();
    }
}
