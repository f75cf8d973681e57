/*
 * Sits on building models so lot code can read the shown type and category.
 */
using UnityEngine;

public class BuildingTag : MonoBehaviour {
	
	public BuildingType type;
	public BuildingCategory category;
	
	private bool m_purchased;
	
	public bool purchased {
		get { return m_purchased;  }
		set { m_purchased = value; }
	}
}
