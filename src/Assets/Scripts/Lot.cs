/*
 * Base for selectable lots. Awake finds the "Model" child and hides an optional "Pulse" child,
 * which OnSelectLot and OnUnselectLot then show and hide as the selection highlight. The parent is
 * the nearest Lot found through GetComponentInParents, looked up in Start or on first access.
 */
using UnityEngine;

public abstract class Lot : MonoBehaviour {

    public string id;
    protected Lot m_parent;

	protected Transform m_modelContainer;
	public Transform modelContainer {
		get {
			return m_modelContainer;
		}
	}

    public Lot parent {
        get {
			// The lazy lookup serves callers that read parent before Start has run.
			if (null == m_parent) {
				m_parent = gameObject.GetComponentInParents<Lot>();
			}
            return m_parent;
        }
    }

    protected GameObject m_selectionGraphic;

    protected bool m_selected = false;

    protected virtual void Awake() {
        m_modelContainer = transform.Find("Model");
        Transform pulse = transform.Find("Pulse");
        if (null != pulse) {
            m_selectionGraphic = pulse.gameObject;
            m_selectionGraphic.SetActive(false);
        }
    }

    protected virtual void Start() {
        m_parent = gameObject.GetComponentInParents<Lot>();
    }

    public virtual void OnSelectLot() {
        if (null != m_selectionGraphic) {
            m_selectionGraphic.SetActive(true);
        }
    }

    public virtual void OnUnselectLot(bool swap) {
        if (null != m_selectionGraphic) {
            m_selectionGraphic.SetActive(false);
        }
    }
}
