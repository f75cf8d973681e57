/*
 * A close button that clears all lot selections through the main camera's LotInput when clicked.
 * SetInputEnabled greys it out and turns off its collider so that it ignores clicks.
 */
using UnityEngine;

public class UILotInputUnselect : MonoBehaviour {

    private LotInput m_input;
    private UISprite m_sprite;

    private bool m_inputEnabled = true;

    void Awake() {
        m_input = Camera.main.GetComponent<LotInput>();
        m_sprite = GetComponentInChildren<UISprite>();
    }

    void OnClick() {
        if (m_inputEnabled && m_input) {
            m_input.Unselect();
        }
    }

    public void SetInputEnabled(bool b) {
        m_sprite.color = b ? Color.white : Color.gray;
        m_inputEnabled = b;
        collider.enabled = b;
    }
}
