using UnityEngine;

public class InputCargoTrain : MonoBehaviour 
{
	public CargoLoadingType type;
	
	bool m_enable;
	
	CargoLot m_selected;
	
	void Awake ()
	{
		Messenger.AddListener("Play", OnPlay);
	}
	
	void OnDestroy ()
	{
		Messenger.RemoveListener("Play", OnPlay);
	}
	
	void OnPlay ()
	{
		EnableInput(true);
	}
	
	public void EnableInput(bool e)
	{
		m_enable = e;
		
		m_selected = null;
	}
	
	void Update ()
	{
		if (!m_enable || !Input.GetMouseButtonDown(0) || null == Camera.main)
		{
			return;
		}
		
		RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition));
		
		foreach (RaycastHit hit in hits)
		{
			CargoLot lot = hit.collider.GetComponent<CargoLot>();
			
			if (null != lot)
			{
				Select(lot);
				return;
			}
			
			SwitchCargo switchCargo = hit.collider.GetComponent<SwitchCargo>();
			
			if (null != switchCargo)
			{
				switchCargo.OnSwitch();
				return;
			}
		}
	}
	
	void Select(CargoLot lot)
	{
		if (!CargoController.instance.GetAvailableCargo(lot.transport).Contains(lot))
		{
			return;
		}
		
		if (null == m_selected || m_selected.transport == lot.transport || m_selected.type != lot.type || m_selected.full == lot.full)
		{
			m_selected = lot;
			return;
		}
		
		CargoLoading cargo = new CargoLoading();
		cargo.unload = lot.full ? lot : m_selected;
		cargo.load = lot.full ? m_selected : lot;
		
		CargoLot truckLot = lot.transport == CargoTransportType.Truck ? lot : m_selected;
		
		m_selected = null;
		
		CargoTruck truck = truckLot.gameObject.GetComponentInParents<CargoTruck>();
		
		if (null != truck && null != truck.switchCargo)
		{
			truck.switchCargo.Locked(true);
		}
		
		Messenger<CargoLoading>.Broadcast(type.ToString() + "_Transport", cargo, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
