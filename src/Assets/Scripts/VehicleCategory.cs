using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Vehicles")]
public class VehicleCategories
{
	[XmlElement("Category", typeof(VehicleCategory))]
	public List<VehicleCategory> categories = new List<VehicleCategory>();
}

public class VehicleCategory
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("allowCityPart")]
	public bool allowCityPart;

	[XmlAttribute("count")]
	public int count;

	[XmlAttribute("current")]
	public string current;

	[XmlElement("Vehicle", typeof(VehicleData))]
	public List<VehicleData> vehicles = new List<VehicleData>();

	[XmlElement("Promotion", typeof(VehicleData))]
	public List<VehicleData> promotions = new List<VehicleData>();

	public static VehicleCategory[] Load(TextAsset asset) {
		if (null != asset) {
			using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes))) {
				XmlSerializer serializer = new XmlSerializer(typeof(VehicleCategories));
				VehicleCategories result = (VehicleCategories)serializer.Deserialize(reader);
				foreach (VehicleCategory category in result.categories) {
					category.current = category.GetNextUnlockableVehicleName();
				}
				return result.categories.ToArray();
			}
		}
		return new VehicleCategory[0];
	}

	public bool IsCompleted() {
		return GetCurrent() == null;
	}

	public VehicleData GetCurrent() {
		foreach (VehicleData vehicle in vehicles) {
			if (!vehicle.unlocked) return vehicle;
		}
		return null;
	}

	public string GetNextUnlockableVehicleName() {
		VehicleData vehicle = GetCurrent();
		return vehicle != null ? vehicle.name : "";
	}

	public void AddParts(int n, bool cityPart) {
		count += n;
		VehicleData vehicle = GetCurrent();
		while (vehicle != null && count >= vehicle.cost) {
			vehicle.unlocked = true;
			vehicle.reward = true;
			count -= vehicle.cost;
			vehicle = GetCurrent();
		}
		current = GetNextUnlockableVehicleName();
	}

	public void CopyFrom(VehicleCategory saved) {
		if (saved == null || saved == this) return;
		count = saved.count;
		current = saved.current;
		CopyVehicles(vehicles, saved.vehicles);
		CopyVehicles(promotions, saved.promotions);
	}

	private static void CopyVehicles(List<VehicleData> list, List<VehicleData> saved) {
		if (saved == null) return;
		foreach (VehicleData s in saved) {
			if (s == null) continue;
			VehicleData vehicle = list.Find(v => v.name == s.name);
			if (vehicle == null) continue;
			vehicle.unlocked = s.unlocked;
			vehicle.reward = s.reward;
			if (s.customs == null) continue;
			foreach (VehicleCustom c in s.customs) {
				if (c == null) continue;
				VehicleCustom custom = vehicle.customs.Find(x => x.name == c.name);
				if (custom != null) custom.CopyFrom(c);
			}
		}
	}

	public List<VehicleData> GetCombinedVehicleList() {
		List<VehicleData> list = new List<VehicleData>(vehicles);
		list.AddRange(promotions);
		return list;
	}
}

public class VehicleData
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("cost")]
	public int cost;

	[XmlAttribute("unlocked")]
	public bool unlocked;

	[XmlAttribute("reward")]
	public bool reward;

	[XmlElement("Custom", typeof(VehicleCustom))]
	public List<VehicleCustom> customs = new List<VehicleCustom>();
}

public class VehicleCustom
{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("cost")]
	public int cost;

	[XmlAttribute("unlocked")]
	public bool unlocked;

	public void CopyFrom(VehicleCustom saved) {
		unlocked = saved.unlocked;
	}
}
