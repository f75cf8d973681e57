/*
 * Price button for one customization of a vehicle. SetVehicle stores the vehicle and index,
 * fetches the cost and shows it in red when the user cannot afford it. A click unlocks the
 * customization and deducts studs when the user has enough, and otherwise reports a shortage.
 */
using UnityEngine;

public class UIDecals : MonoBehaviour {

	public Garage garage;
	private int m_price = 0;
	public int Price { get { return m_price; } }
	public UILabel label;
	private string m_current;
	private int m_index;
	private VehicleCategory[] m_vehicleCategory;
	
	void Awake(){
		if(label == null)
			label = GetComponentInChildren<UILabel>();
		
	}

	void OnClick(){
        // The check uses the price read at the last SetVehicle call, so SetVehicle must run before
        // any click.
        if (SingletonBehaviour<User>.instance.GetStuds() >= m_price)
        {
            SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(m_current, m_index);

            SingletonBehaviour<User>.instance.RemoveStuds(m_price);
            SingletonBehaviour<User>.instance.Save();

            Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.UnlockedElement, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<int>.Broadcast("OnChangeVehicle", m_index, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
	
	public void SetVehicle(string vehicle, int index){
        m_current = vehicle;
        m_index = index;

        m_price = SingletonBehaviour<VehiclePartController>.instance.GetCustomizationCost(m_current, m_index);
		
		// The format groups thousands, so 12500 shows as 12,500$ and 0 shows as 0$.
		label.text = string.Format("{0:#,###0}", m_price) + "$";
		label.color = SingletonBehaviour<User>.instance.HasStuds(m_price) ? Color.white : Color.red;
	}
}
