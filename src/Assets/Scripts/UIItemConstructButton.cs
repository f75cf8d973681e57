/*
 * One item button in the lot menu. It shows the item's price, or zero when the target lot already
 * owns the item. A click asks the target lot to build the item, then has every button recolor its
 * label against the new preview's price.
 */
using UnityEngine;

public class UIItemConstructButton : MonoBehaviour
{
	public string itemName;

	public UISprite iconSprite;
	private UILabel m_label;
	
	private UISprite m_box;
	private UISprite m_selected;

	private UIItemMenu m_uiItemMenu;
	private ItemLot m_lot;
	
	private GameObject m_target;
	public GameObject target {
		get { return m_target; }
		// The value must be non-null, since its ItemLot is fetched immediately.
		set {
			m_target = value;
			m_lot = m_target.GetComponent<ItemLot>();
			UpdatePrice();
		}
	}
	
	private void Awake() {
		m_uiItemMenu = FindObjectOfType( typeof(UIItemMenu) ) as UIItemMenu;
	}

	private void Start() {
		m_box = transform.Find("Box").GetComponent<UISprite>();
		m_selected = transform.Find("Selected").GetComponent<UISprite>();
		
		m_label = gameObject.GetComponentInChildren<UILabel>() as UILabel;
		UpdatePrice();
		
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if( panel )
		{
			Destroy( panel );
		}
	}
	
	public void UpdatePrice() {
		int price = ItemController.instance.GetItemPrice(itemName);
		if(null != m_lot && m_lot.purchased == itemName) {
			price = 0;
		}
		
		if (m_label) {
			// For example, 1500 shows as "1,500$" and 0 as "0$".
			m_label.text = string.Format("{0:#,###0}", price) + "$";
		}
	}
	
	private void OnClick() {
		Messenger<UIAudio.Audio>.Broadcast(
			"UI_Audio", 
			UIAudio.Audio.GenericSelection,
			MessengerMode.DONT_REQUIRE_LISTENER
		);
		
		if (target)
			target.SendMessage("ConstructItem", itemName);
		
		int previewPrice = 0;
		if (m_lot)
			previewPrice = ItemController.instance.GetItemPrice(m_lot.preview);

		if (m_uiItemMenu)
			m_uiItemMenu.BroadcastMessage("UpdateVisuals", previewPrice, SendMessageOptions.DontRequireReceiver);
	}
	
	public void UpdateVisuals(int previewPrice = 0) {
		if (m_label) {
			if (null != m_lot && m_lot.purchased == itemName) {
				m_label.color = Color.white;
			} else {
				// The shown preview would be refunded, so only the difference counts. With 1000
				// studs, a 400 preview and a 1200 item, 800 is needed, so the label stays white.
				int price = ItemController.instance.GetItemPrice(itemName) - previewPrice;
				m_label.color = ( User.instance.GetStuds() - price < 0 ) ? Color.red : Color.white;
			}
		}
	}
	
	private void OnHover(bool hover) {
		m_box.depth = hover ? 3 : 1;
		m_selected.depth = hover ? 4 : 2;
	}
}
