/*
 * Keeps the catalogue of decoration items and the per-lot placements for the ItemController
 * singleton. Awake parses the XML asset into m_data, which holds each item's price and unlocked
 * flag, and into m_order, which keeps file order. Start fills m_objects with prefabs keyed by
 * GameObject name, so GetItemList shows only names that have both an XML entry and a prefab.
 * Placements live in m_lots and are tied to the User events: merged in on load, written back on
 * save and cleared on purge. ItemLot and the UI buttons call in for prices, charges and refunds,
 * model creation and placement records.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRootAttribute("Items")]
public class Items
{
	[XmlElementAttribute("Item", typeof(ItemData))]
	public ItemData[] items { get; set; }
}

/// <summary>
/// One catalogue entry. The name and unlocked flag are attributes and the price is the element
/// text, as in &lt;Item name="Crate" unlocked="false"&gt;250&lt;/Item&gt;. A missing unlocked
/// defaults to true.
/// </summary>
public class ItemData
{
	[XmlAttributeAttribute("name")]
	public string name { get; set; }
	
	[XmlTextAttribute(typeof(int))]
	public int price = 0;

	[XmlAttributeAttribute("unlocked")]
	public bool unlocked = true;
}

/// <summary>
/// Saved placements for one building lot. The parameterless constructor is for XmlSerializer and
/// leaves items null, which GetItemListForLot repairs.
/// </summary>
public class BuildingItemLot
{
	[XmlAttribute("lot")]
	public string lotID { get; set; }
	
	[XmlArray("items")]
	public List<BuildingItem> items { get; set; }

	public BuildingItemLot() { }
	public BuildingItemLot(string id) {
		lotID = id;
		items = new List<BuildingItem>();
	}
}

public class BuildingItem
{
	[XmlAttribute("spot")]
	public string spotID { get; set; }

	[XmlAttribute("name")]
	public string name { get; set; }
	
	public BuildingItem() { }
	public BuildingItem(string id, string _name) {
		spotID = id;
		name = _name;
	}
}

public class ItemController : SingletonBehaviour<ItemController>
{
	public TextAsset asset;

	public GameObject[] prefabs = new GameObject[0];
	public GameObject emptyItem;
	
	private Dictionary<string, BuildingItemLot> m_lots = new Dictionary<string, BuildingItemLot>();
	private Dictionary<string, GameObject> m_objects = new Dictionary<string, GameObject>();
	private Dictionary<string, ItemData> m_data = new Dictionary<string, ItemData>();
	private List<string> m_order = new List<string>();

	protected override void Awake() {
		base.Awake();
		
		User.onWillSave += HandleUserWillSave;
		User.onDidLoad += HandleUserDidLoad;
		User.onPurge += HandleUserPurge;

		// A null asset leaves m_data null, which is why every catalogue lookup below checks it.
		m_data = Load(asset);
	}

	private void Start() {
		// Inspector prefabs are registered before vehicle decorations, and ContainsKey keeps the
		// first object for a repeated name.
		for (int i = 0; i < prefabs.Length; ++i)
		{
			if (!m_objects.ContainsKey(prefabs[i].name))
				m_objects.Add(prefabs[i].name, prefabs[i]);
		}
		
		List<GameObject> objs = VehicleFactory.instance.GetVehicleDecorationReferences();
		for (int i = 0; i < objs.Count; ++i)
		{
			if (!m_objects.ContainsKey(objs[i].name))
				m_objects.Add(objs[i].name, objs[i]);
		}
		
		prefabs = null;
	}

	public Dictionary<string, ItemData> Load(TextAsset asset) {
		if (null != asset) {
			using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes))) {
				XmlRootAttribute root = new XmlRootAttribute();
				root.ElementName = "Items";
				root.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(Items), root);
				Items items = (Items)serializer.Deserialize(reader);

				Dictionary<string, ItemData> result = new Dictionary<string, ItemData>();
				m_order = new List<string>();
				
				// Dictionary.Add throws ArgumentException on a repeated name, so item names in the
				// XML must be unique.
				foreach (ItemData i in items.items) {
					result.Add(i.name, i);
					m_order.Add(i.name);
				}

				return result;
			}
		}

		return null;
	}

	/// <summary>
	/// Merges saved lots into m_lots. Same IDs are replaced, new IDs are added, and lots with null
	/// or empty IDs are dropped. Lots in memory that are absent from the save are kept. Promos are
	/// applied only after the lots are in place.
	/// </summary>
	private void HandleUserDidLoad(UserData data) {
		List<BuildingItemLot> lots = data.buildingItemLots;
		
		foreach (BuildingItemLot lot in lots) {
			if (!String.IsNullOrEmpty(lot.lotID)) {
				if (m_lots.ContainsKey(lot.lotID)) {
					m_lots[lot.lotID] = lot;
				} else {
					m_lots.Add(lot.lotID, lot);
				}
			}
		}

		PromoController.instance.ApplyPropPromos();
	}

	private void HandleUserWillSave(UserData data) {
		List<BuildingItemLot> lots = new List<BuildingItemLot>();
		
		foreach (BuildingItemLot l in m_lots.Values) {
			lots.Add(l);
		}
		
		data.buildingItemLots = lots;
	}

	private void HandleUserPurge(UserData data) {
		m_lots = new Dictionary<string, BuildingItemLot>();
	}
	
	protected override void OnDestroy() {
		User.onWillSave -= HandleUserWillSave;
		User.onDidLoad -= HandleUserDidLoad;
		User.onPurge -= HandleUserPurge;

		base.OnDestroy();
	}

	/// <summary>
	/// Never returns null. An unknown ID gets an empty lot added to m_lots, and that lot is saved
	/// too. The stored list is returned, so callers edit placements in place.
	/// </summary>
	public List<BuildingItem> GetItemListForLot(string id) {
		if (m_lots.ContainsKey(id)) {
			if (null == m_lots[id].items)
				m_lots[id].items = new List<BuildingItem>();
			return m_lots[id].items;
		}

		BuildingItemLot lot = new BuildingItemLot(id);
		m_lots.Add(id, lot);
		return lot.items;
	}

	public BuildingItem GetItemForLot(string lotID, string id) {
		List<BuildingItem> items = GetItemListForLot(lotID);
		for (int i = 0; i < items.Count; ++i) {
			if (items[i].spotID == id)
				return items[i];
		}
		return null;
	}

	/// <summary>
	/// Keeps at most one item per spot: a matching spotID is replaced in place, otherwise the item
	/// is appended.
	/// </summary>
	public void AddItemToLot(string lotID, BuildingItem item) {
		List<BuildingItem> items = GetItemListForLot(lotID);
		for (int i = 0; i < items.Count; ++i) {
			if (items[i].spotID == item.spotID) {
				items[i] = item;
				return;
			}
		}
		items.Add(item);
	}

	public void RemoveItemFromLot(string lotID, string idItemLot) {
		List<BuildingItem> items = GetItemListForLot(lotID);
		if (null != items) {
			for (int i = 0; i < items.Count; ++i) {
				if (items[i].spotID == idItemLot) {
					items.RemoveAt(i);
					return;
				}
			}
		}
	}

	public void RemoveAllItemsFromLot(string lotID) {
		List<BuildingItem> items = GetItemListForLot(lotID);
		items.Clear();
	}

	public int GetItemPrice(string name) {
		if (null != m_data && m_data.ContainsKey(name))
			return m_data[name].price;
		return 0;
	}

	/// <summary>
	/// Unknown names cost 0 through GetItemPrice. Studs are removed only when HasStuds approves.
	/// </summary>
	public bool PurchaseItem(string name) {
		int price = GetItemPrice(name);
		if (User.instance.HasStuds(price)) {
			User.instance.RemoveStuds(price);
			return true;
		}
		return false;
	}

	public bool RefundItem(string name) {
		int price = GetItemPrice(name);
		User.instance.AddStuds(price);
		return true;
	}
	
	public bool IsUnlocked(string name) {
		if (null != m_data && m_data.ContainsKey(name))
			return m_data[name].unlocked;
		return false;
	}

	public void UnlockItem(string name) {
		if (null != m_data && m_data.ContainsKey(name))
			m_data[name].unlocked = true;
	}

	public GameObject CreateItem(string name) {
		if (m_objects.ContainsKey(name)) {
			GameObject obj = Instantiate(m_objects[name], Vector3.zero, Quaternion.identity) as GameObject;
			StripMinifig(obj);
			// Instantiate appends "(Clone)" to the name. Resetting it lets ItemLot compare the
			// ItemProp's name with purchased item names.
			obj.name = name;
			return obj;
		}

		return null;
	}
	
	private void StripMinifig(GameObject obj) {
		Transform child = obj.transform.FindChild("driver");
		if (null != child) {
			Destroy(child.gameObject);
		}
		
		child = obj.transform.FindChild("pilot");
		if (null != child) {
			Destroy(child.gameObject);
		}
	}
	
	public GameObject CreateEmptyItem() {
		return Instantiate(emptyItem, Vector3.zero, Quaternion.identity) as GameObject;
	}

	public List<string> GetItemList() {
		List<string> items = new List<string>();
		
		for (int i = 0; i < m_order.Count; ++i) {
			if (m_objects.ContainsKey(m_order[i]))
				items.Add(m_order[i]);
		}
		
		return items;
	}

	/// <summary>
	/// Keeps, in XML order, items whose prefab has an ItemProp, that are unlocked, whose category
	/// is set in flags, and that fit within minWidth by minDepth. For example, a 2x1 prop passes
	/// for 2x2 limits but a 3x1 prop does not.
	/// </summary>
	public List<string> GetAvailableItemList(ItemCategory flags, int minWidth, int minDepth) {
		List<string> items = new List<string>();

		for (int i = 0; i < m_order.Count; ++i) {
			string itemKey = m_order[i];
			if (m_objects.ContainsKey(itemKey)) {
				ItemProp prop = m_objects[itemKey].GetComponent<ItemProp>();
				if (
					null != prop &&
					IsUnlocked(itemKey) &&
					prop.width <= minWidth &&
					prop.depth <= minDepth &&
					flags.IsSet(prop.category))
				{
					items.Add(itemKey);
				}
			}
		}

		return items;
	}
}
