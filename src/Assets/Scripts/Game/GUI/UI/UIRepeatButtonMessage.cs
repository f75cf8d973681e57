using UnityEngine;

public class UIRepeatButtonMessage : MonoBehaviour {

	public GameObject target;
	public string functionName;

	private bool m_pressed = false;

	void OnPress (bool isPressed) {
		m_pressed = isPressed;
	}

	void Update () {
		if (m_pressed && target) {
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
