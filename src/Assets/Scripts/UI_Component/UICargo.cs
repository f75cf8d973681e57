/*
 * Shows the CargoHold cargo count in a UILabel every frame. If none is assigned, it finds one in
 * the scene, and it logs a warning each frame while none exists.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UICargo : MonoBehaviour {
	
	public CargoHold cargoHold;
	UILabel label;

	void Awake () {
		label = GetComponent<UILabel>();
		if(null == cargoHold) cargoHold = FindObjectOfType(typeof(CargoHold)) as CargoHold;
	}

	void Update () {
		if(cargoHold){
			label.text = cargoHold.cargo.ToString();
		}
		else Debug.LogWarning("cargoHold is missing ?");
	}
}
