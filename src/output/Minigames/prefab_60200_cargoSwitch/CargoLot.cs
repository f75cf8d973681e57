using UnityEngine;

public class CargoLot : MonoBehaviour 
{
	public CargoTransportType transport = CargoTransportType.Trailer;
	
	public Transform spotTransform;
	
	public GameObject[] cargos;
	
	public CargoType type = CargoType.Green;
	
	public bool full;
	
	int m_id;
	
	GameObject m_cargo;
	
	bool m_created;
	
	static int s_count = 0;
	
	public int id
	{
		get { return m_id; }
	}
	
	void Awake ()
	{
		m_id = ++s_count;
		
		if (null == spotTransform)
		{
			spotTransform = transform;
		}
		
		CargoController.instance.AddLot(this);
	}
	
	void Start ()
	{
		if (!m_created)
		{
			CreateCargo(full);
		}
	}
	
	public void CreateCargo(bool cargo)
	{
		m_created = true;
		
		if (null != m_cargo)
		{
			Destroy(m_cargo);
			m_cargo = null;
		}
		
		full = cargo;
		
		if (cargo)
		{
			int index = CargoTypeExtensions.ToIndex(type);
			
			if (null != cargos && index >= 0 && index < cargos.Length && null != cargos[index])
			{
				m_cargo = Instantiate(cargos[index]) as GameObject;
			}
			else
			{
				m_cargo = new GameObject("Cargo_" + type);
			}
			
			Place(m_cargo);
		}
	}
	
	public GameObject UnloadCargo()
	{
		GameObject cargo = m_cargo;
		
		if (null != cargo)
		{
			cargo.transform.parent = null;
		}
		
		m_cargo = null;
		full = false;
		
		return cargo;
	}
	
	public void LoadCargo(GameObject cargo)
	{
		m_cargo = cargo;
		full = true;
		
		Place(cargo);
	}
	
	void Place(GameObject cargo)
	{
		cargo.transform.parent = spotTransform;
		cargo.transform.localPosition = Vector3.zero;
		cargo.transform.localRotation = Quaternion.identity;
	}
}
