/*
 * Moves the camera back along world -Z from its start position by a zoom amount built up from the
 * vertical axis and the scroll wheel. SetInputEnabled, Reset, OnHover and OnOut are private and
 * are reached through SendMessage from other components.
 */
using UnityEngine;

public class KeyboardCamera : MonoBehaviour {

    public float range = 50.0f;
    public float smooth = 5.0f;

    private float uiinput = 0.5f;

    private float m_input;
    private Vector3 m_initPos = Vector3.zero;

    private bool m_isOver;

    private bool m_inputEnable = true;

    public bool isHover {
        get {
            return m_isOver;
        }
    }

    private void Awake() {
        m_initPos = transform.position;
    }

    void Update () {

        if (m_inputEnable) {
            m_input += Input.GetAxis("Vertical");
            // Clamping to 0..range keeps the camera between its start and range units behind it.
            // Scroll steps added after the move are only clamped on the next frame.
            m_input = Mathf.Clamp(m_input, 0, range);

            transform.position = Vector3.Lerp(transform.position, m_initPos - Vector3.forward * m_input, smooth * Time.deltaTime);

            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f) {
                UIinputForward();
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0.0f) {
                UIinputBackward();
            }
        }
    }

    private void SetInputEnabled(bool e) {
        m_inputEnable = e;
    }

    private void Reset() {
        m_input = 0.0f;
    }

    private void UIinputForward() {
        m_input += uiinput;
    }

    private void UIinputBackward() {
        m_input -= uiinput;
    }

    private void OnHover() {
        m_isOver = true;
    }

    private void OnOut() {
        m_isOver = false;
    }
}
