/*
 * A decoration spot that shows one item model under m_modelContainer and keeps the previewed item
 * apart from the purchased one. ConstructItem is reached by SendMessage from the item buttons; it
 * charges for a new preview at once and refunds the previous preview. Purchase commits the shown
 * item to ItemController's records for the parent lot. Reset returns to the purchased item,
 * refunding any preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemLot : Lot
{
	public const string EMPTY_ITEM_ID = "Empty";
	
	private ItemProp m_item;

	public int width = 1;
	public int depth = 1;
	
	[HideInInspector]
	public ItemCategory mask = ItemCategory.Objects | ItemCategory.Vehicles;

	private string m_purchased = EMPTY_ITEM_ID;
	public string purchased { get { return m_purchased; } }

	/// <summary>
	/// Empty while nothing is shown or the shown item is the purchased one.
	/// </summary>
	public string preview { get { return (null != m_item && m_item.name != m_purchased) ? m_item.name : string.Empty; } }

	protected override void Awake() {
		base.Awake();
		SetEmpty();
	}

	public bool empty {
		get { return null == m_item; }
	}
	
	protected override void Start() {
		base.Start();
	}

	public void Init(string item) {
		m_item = Load(item);
		
		if (null != m_item) {
			m_purchased = m_item.name;
		} else {
			m_purchased = EMPTY_ITEM_ID;
		}
	}
	
	/// <summary>
	/// Trace with A purchased and shown. Choosing B skips the refund and charges B. Choosing C then
	/// refunds B and charges C. Reset passes A: C is refunded, and A is rebuilt without a charge
	/// because it equals purchased. Choosing the shown item again returns early at no cost.
	/// </summary>
	private void ConstructItem(string item) {
		if ((
		        (null == m_item) &&
		        (string.IsNullOrEmpty(item) || EMPTY_ITEM_ID == item)
		    ) ||
		    (
		        (null != m_item) &&
		        (m_item.name == item)
		    ))
		{
			return;
		}
		
		// refund any current preview purchase
		if (null != m_item && m_item.name != m_purchased) {
			ItemController.instance.RefundItem(m_item.name);
		}

		if (string.IsNullOrEmpty(item) || EMPTY_ITEM_ID == item) {
			Messenger<CityAudio.Audio, string>.Broadcast(
				"Audio", 
				CityAudio.Audio.SelectEmpty,
				null,
				MessengerMode.DONT_REQUIRE_LISTENER
			);
		} else if (item != m_purchased) {
			if (ItemController.instance.PurchaseItem(item)) {
				Messenger<CityAudio.Audio, string>.Broadcast(
					"Audio",
					CityAudio.Audio.Decoration,
					null,
					MessengerMode.DONT_REQUIRE_LISTENER
				);
			} else {
				// put the old item back if we can't afford
				if (null != m_item && m_item.name != m_purchased) {
					// The earlier refund credited the shown preview, so it is charged again here.
					// Item then falls back to the shown name, which OnConstruct rebuilds.
					ItemController.instance.PurchaseItem(m_item.name);
				}
				item = (null != m_item) ? m_item.name : string.Empty;
				Messenger.Broadcast(
					"UI_NoStud",
					MessengerMode.DONT_REQUIRE_LISTENER
				);
			}
		} else {
			Messenger<CityAudio.Audio, string>.Broadcast(
				"Audio", 
				CityAudio.Audio.Decoration,
				null,
				MessengerMode.DONT_REQUIRE_LISTENER
			);
		}

		OnConstruct(item);
	}

	private void OnConstruct(string item) {
		Construct(item);

		Dictionary<string, string> prams = new Dictionary<string, string>();
		prams["category"] = "Building";
		prams["action"] = "Decorated";
		prams["label"] = item;
		// Logged on every rebuild, including empty and fallback results.
		AnalyticsManager.instance.LogEvent(prams);
	}

	private void Construct(string item) {
		m_item = Load(item);

		if (null != m_item) {
			// Sent only when an ItemProp was loaded.
			SendMessage("OnCompleteConstruction", m_item.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetEmpty() {
		m_modelContainer.DestroyAllChildren();
		
		GameObject obj = ItemController.instance.CreateEmptyItem();
		obj.transform.parent = m_modelContainer;
		obj.transform.localPosition = Vector3.zero;
		// Unlike Load's empty fallback, this copies the container parent's rotation and leaves
		// m_item untouched.
		obj.transform.localRotation = m_modelContainer.transform.parent.rotation;
	}

	private ItemProp Load(string item) {
		m_modelContainer.DestroyAllChildren();
		
		GameObject obj = ItemController.instance.CreateItem(item);

		if (null == obj) {
			obj = ItemController.instance.CreateEmptyItem();
			obj.transform.parent = m_modelContainer;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			return null;
		}
		
		ItemProp result = obj.GetComponent<ItemProp>();
		
		obj.transform.parent = m_modelContainer;
		// The created object must carry an ItemProp, since its offset is read without a null
		// check.
		obj.transform.localPosition = result.offset;
		obj.transform.localRotation = Quaternion.identity;
		
		return result;
	}

	public override void OnSelectLot() {
		base.OnSelectLot();
		
		UIItemMenu.Show();
		UIItemMenu.SetTarget(this.gameObject);
	}

	public override void OnUnselectLot(bool swap) {
		base.OnUnselectLot(swap);
		
		UIItemMenu.Hide();
	}

	public void SetItemHidden(bool b) {
		if (null != m_modelContainer)
			m_modelContainer.gameObject.SetActive(!b);
	}

	public void Purchase() {
		// The spot's old record is cleared first, so an empty result leaves no entry.
		ItemController.instance.RemoveItemFromLot(parent.id, this.id);

		if (null != m_item) {
			ItemController.instance.AddItemToLot(parent.id, new BuildingItem(id, m_item.name));
			m_purchased = m_item.name;
		} else {
			m_purchased = EMPTY_ITEM_ID;
		}
	}

	public void Reset() {
		ConstructItem(m_purchased);
	}
}
