/*
 * Shows TrainCargoGameController's Fail count against maxFail, such as "2/5", in red on the
 * attached UILabel every frame. The controller is looked up once in Awake, so the text stays
 * unchanged if none exists then.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIFailCounter : MonoBehaviour {
	TrainCargoGameController m_trainCargoGameController;
	UILabel m_label;
	void Awake() {
		m_label = GetComponent<UILabel>();
		if(m_label != null) {
			m_label.symbolStyle = UIFont.SymbolStyle.Colored;
			m_label.color = Color.red;
		}
		m_trainCargoGameController = FindObjectOfType(typeof(TrainCargoGameController)) as TrainCargoGameController;
	}
	void Update() {
		if(m_label != null && m_trainCargoGameController != null) {
			m_label.text = m_trainCargoGameController.Fail.ToString()+"/"+ m_trainCargoGameController.maxFail;
			if(m_trainCargoGameController.Fail > 0) {
				m_label.color = Color.red;
			}
		}
	}
}
