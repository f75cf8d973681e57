using UnityEngine;

public class Indicators : MonoBehaviour {

	public void SetEnable( bool enable ) {
		foreach ( Transform child in transform ) {
			child.gameObject.SetActive( enable );
		}
	}
}
