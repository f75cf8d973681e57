/*
 * Shows cargo as current/starting, for example 3/10, in a UILabel. If no CargoHold is assigned, it
 * uses one found in the scene.
 */
using UnityEngine;

public class UICargoHold : MonoBehaviour {
	
	public CargoHold cargoHold;
	UILabel m_label;

	void Awake () {
		m_label = GetComponent<UILabel>();
		if(null == cargoHold) cargoHold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
	}

	void Update () {
		if(null != m_label){
			m_label.text = cargoHold.cargo.ToString() + "/" + cargoHold.startingCargo.ToString();
		}
	}
}
