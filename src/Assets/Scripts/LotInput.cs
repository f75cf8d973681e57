using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Default 레이어를 기준으로 확인
/// <para>클릭된 대상의 부모로 접근(Select, Unselect)</para>
/// </summary>
public class LotInput : MonoBehaviour {

    private Lot m_clicked;
    private Vector3 m_clickedPosition;

    public float dragThreshold = 10.0f;

    // 선택 취소할지 항목 : 아이템을 다른 아이템과 선택시 기존 선택 취소 되지 않음
    public bool unselectOnClick = true;

    private Stack<Lot> m_stack = new Stack<Lot>();

    private bool m_inputEnabled = true;

    void Awake() {
        m_clicked = null;
    }

    public void SetLotInputEnabled(bool b) {
        m_inputEnabled = b;
    }

    void Update() {
        // A Lot is selected only if press and release land on the same Lot, with the pointer
        // moving no more than dragThreshold pixels in between.
        if (SingletonBehaviour<InputEventFallthrough>.instance.GetMouseButtonDown()) {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,
                float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default"))) {
                if (m_inputEnabled) {
                    m_clickedPosition = Input.mousePosition;
                    m_clicked = hit.collider.GetComponent<Lot>();

                    // 비활성화된 Lot은 스택에 담지 않음
                    if (m_clicked && !m_clicked.enabled) {
                        m_clicked = null;
                    }
                }
            }
        }
        else if (SingletonBehaviour<InputEventFallthrough>.instance.GetMouseButtonUp()) {
            RaycastHit hit;
            if (m_clicked && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit,
                float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default"))) {
                Lot lot = hit.collider.GetComponent<Lot>();
                if (lot != m_clicked) {
                    m_clicked = null;
                }
            }
            // 스택은 건드리지 않음
            if (m_stack.Count > 0 && m_stack.Peek() == m_clicked) {
                m_clicked = null;
                return;
            }
            // 올리고 내리고의 차이가 발생하지 않았을 경우에만 작동
            while (m_stack.Count > 0 && (
                ((null == m_clicked) && unselectOnClick) ||     // 다른 대상 클릭 후 선택 기능이 켜져있을 경우
                ((null != m_clicked) && (m_clicked.parent != null && m_stack.Peek() != m_clicked.parent))
                )) {  // 자식이 초기화되는 순간 부모도 문제 발생
                // The flag is true only when the release hit no Lot.
                m_stack.Pop().gameObject.SendMessage("OnUnselectLot", null == m_clicked, SendMessageOptions.DontRequireReceiver);
            }

            // 선택된 대상 초기화 후 하이라이트 넣어줌
            // 상위 객체 항상 무시됨 
            if (m_clicked) {
                m_stack.Push(m_clicked);
                m_clicked.gameObject.SendMessage("OnSelectLot", SendMessageOptions.DontRequireReceiver);
                m_clicked = null;
            }
        }
        // 드래그시 모든 대상 취소
        else if (Vector3.Distance(Input.mousePosition, m_clickedPosition) > dragThreshold) {
            m_clicked = null;
        }
    }

    public void Unselect() {
        while (m_stack.Count > 0) {
            m_stack.Pop().gameObject.SendMessage("OnUnselectLot", null == m_clicked, SendMessageOptions.DontRequireReceiver);
        }
        m_clicked = null;
    }
}
