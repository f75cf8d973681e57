/*
 * Shows the price of the enclosing neighborhood on this object's UILabel every frame, in red when
 * the user cannot afford it.
 */
using UnityEngine;

public class UINeighborhoodCost : MonoBehaviour {

	Neighborhood m_neighborhood;
	UILabel m_label;

	void Start () {
		m_neighborhood = transform.GetComponentInParents<Neighborhood>();
		m_label = gameObject.GetComponent<UILabel>();
	}

	void Update () {
		if(null != m_neighborhood && null != m_label) {
			// The "#,###0" format groups thousands, so 1500 shows as "1,500" and 0 as "0".
			m_label.text = string.Format("{0:#,###0}", 
                        SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId)) + "$";
            // Red only when studs minus price is below zero: 900 studs against a price of 1000
            // gives -100, so red; exactly 1000 stays white.
            m_label.color = SingletonBehaviour<User>.instance.GetStuds() -
                SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId) < 0
                ? Color.red : Color.white;
		}
	}
}
