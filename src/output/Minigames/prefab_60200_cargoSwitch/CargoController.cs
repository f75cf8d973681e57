using UnityEngine;
using System.Collections.Generic;

public class CargoController : SingletonBehaviour<CargoController> 
{
	List<CargoLot> m_lots = new List<CargoLot>();
	List<CargoLot> m_served = new List<CargoLot>();
	List<CargoLoading> m_transports = new List<CargoLoading>();
	
	public int AvailableLot
	{
		get
		{
			return GetAvailableCargo(CargoTransportType.Trailer).Count;
		}
	}
	
	public bool TransportIsComplete
	{
		get
		{
			return m_transports.Count == 0;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake();
		
		if (isSelfDestructing)
		{
			return;
		}
		
		Messenger<CargoLoading>.AddListener(CargoLoadingType.Farmer + "_Transport", OnTransport);
		Messenger<CargoLoading>.AddListener(CargoLoadingType.Forklift + "_Transport", OnTransport);
		Messenger<CargoLoading>.AddListener(CargoLoadingType.Crane + "_Transport", OnTransport);
		Messenger<CargoLot>.AddListener("LoadedCargo", OnLoadedCargo);
		Messenger.AddListener("NextTrain", OnNextTrain);
	}
	
	protected override void OnDestroy ()
	{
		if (!isSelfDestructing)
		{
			Messenger<CargoLoading>.RemoveListener(CargoLoadingType.Farmer + "_Transport", OnTransport);
			Messenger<CargoLoading>.RemoveListener(CargoLoadingType.Forklift + "_Transport", OnTransport);
			Messenger<CargoLoading>.RemoveListener(CargoLoadingType.Crane + "_Transport", OnTransport);
			Messenger<CargoLot>.RemoveListener("LoadedCargo", OnLoadedCargo);
			Messenger.RemoveListener("NextTrain", OnNextTrain);
		}
		
		base.OnDestroy();
	}
	
	public void AddLot(CargoLot lot)
	{
		if (!m_lots.Contains(lot))
		{
			m_lots.Add(lot);
		}
	}
	
	public List<CargoLot> GetAvailableCargo(CargoTransportType transport)
	{
		m_lots.RemoveAll(lot => null == lot);
		
		List<CargoLot> list = new List<CargoLot>();
		
		foreach (CargoLot lot in m_lots)
		{
			if (lot.transport == transport && !m_served.Contains(lot) && !InTransport(lot))
			{
				list.Add(lot);
			}
		}
		
		return list;
	}
	
	bool InTransport(CargoLot lot)
	{
		foreach (CargoLoading cargo in m_transports)
		{
			if (cargo.unload == lot || cargo.load == lot)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void OnTransport(CargoLoading cargo)
	{
		m_transports.Add(cargo);
	}
	
	void OnLoadedCargo(CargoLot lot)
	{
		CargoLoading cargo = m_transports.Find(c => c.load == lot);
		
		if (null == cargo)
		{
			return;
		}
		
		m_transports.Remove(cargo);
		m_served.Add(cargo.unload);
		m_served.Add(cargo.load);
		
		CargoLot truckLot = cargo.load.transport == CargoTransportType.Truck ? cargo.load : cargo.unload;
		
		if (null != truckLot)
		{
			CargoTruck truck = truckLot.gameObject.GetComponentInParents<CargoTruck>();
			
			if (null != truck && null != truck.switchCargo)
			{
				truck.switchCargo.Completed();
			}
		}
		
		Messenger.Broadcast("CompleteCargo", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	void OnNextTrain()
	{
		m_lots.RemoveAll(lot => null == lot || lot.transport == CargoTransportType.Trailer);
		m_served.RemoveAll(lot => null == lot || lot.transport == CargoTransportType.Trailer);
	}
}
