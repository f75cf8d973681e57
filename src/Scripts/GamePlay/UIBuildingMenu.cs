/*
 * The single building menu for lots. The instance registers itself in a static field while
 * enabled, so static helpers can reach it from lots and other game code. At Start it builds one
 * remove icon plus one icon per building type. When a lot is targeted, the menu shows only the
 * icons for its buildingGroup, checks the icon for the lot's current building, and wires every
 * icon to the lot and to the confirm button. The SetSolo, SetEnable and SetDisabled helpers limit
 * which icons can be clicked and grey out the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuildingMenu : UILotMenu {

	public BuildingGroup buildingGroup;
	public GameObject buildingIcon;

	/// <summary>
	/// Set in OnEnable and cleared in OnDisable. Show, Hide, SetTarget and the
	/// SetSolo/SetEnable/SetDisabled/GetButton helpers pass over or check a null instance; the
	/// button getters and setters use it directly, so they need the menu enabled.
	/// </summary>
	private static UIBuildingMenu s_instance = null;
	
	private UIGrid m_grid;
	private UIGridShift m_gridShift;
	
	private Dictionary<BuildingType, GameObject> m_icons = new Dictionary<BuildingType, GameObject>();
	
	protected override void Awake() {
		base.Awake();
		m_grid = gameObject.GetComponentInChildren<UIGrid>();
		m_gridShift = GetComponentInChildren<UIGridShift>();
	}

	protected override void Start() {
		base.Start();
		CreateIcons();
	}
	
	void OnEnable() {
		
		SingletonBehaviour<AudioManager>.instance.AddAudioSource(gameObject, "UI");
		s_instance = this;
		UILotMenu.RegisterMenu(this);
	}
	
	void OnDisable() {
		UILotMenu.UnregisterMenu(this);
		s_instance = null;
	}
	
	public static void Show() {
		UILotMenu.ShowMenu(s_instance);
	}
	
	public static void Hide() {
		UILotMenu.HideMenu(s_instance);
	}
	
	public static void SetCloseButtonEnabled(bool b) {
		s_instance.unselect.SetInputEnabled(b);
	}
	
	public static void SetConfirmButtonEnabled(bool b) {
		s_instance.confirm.SetInputEnabled(b);
	}
	
	public static UILotInputUnselect GetCloseButton() {
		return s_instance.unselect;
	}
	
	public static UIConfirmConstruction GetConfirmButton() {
		return s_instance.confirm;
	}
	
	public static void SetTarget(GameObject target) {
		
		if (s_instance) {
			s_instance.FilterIcons();
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.SelectBuilding, null, MessengerMode.DONT_REQUIRE_LISTENER);
			
			BuildingTag tag = target.GetComponentInChildren<BuildingTag>();
			int studs = SingletonBehaviour<User>.instance.GetStuds();
			
			UIConfirmConstruction confirmButton = s_instance.gameObject.GetComponentInChildren<UIConfirmConstruction>();
			confirmButton.target = target;
			
			UIBuildingConstructButton[] buttons = s_instance.gameObject.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				
				// A lot with no BuildingTag has no building, so the remove icon is checked
				// instead.
				if (!tag) {
					if (button.removeBuilding) {
						button.GetComponent<UICheckbox>().isChecked = true;
					}
				}
				else if (tag.type == button.buildingType) {
					button.GetComponent<UICheckbox>().isChecked = true;
				}
				
				button.target = target;
				button.confirmBuilding = confirmButton;
				// A button is locked when its price is greater than the studs the user has.
				button.SetLocked(studs < SingletonBehaviour<BuildingController>.instance.GetPrice(button.buildingType));
			}
		}
		
	}

	/// <summary>
	/// Only the icon for type stays clickable and white; every other icon, including the remove
	/// icon, is greyed and its collider switched off.
	/// </summary>
	public static void SetSolo(BuildingType type) {
		if (s_instance) {
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				if (button.buildingType != type) {
					button.GetComponent<BoxCollider>().enabled = false;
					button.BroadcastMessage("SetColor", Color.gray);
				}
				else {
					button.GetComponent<BoxCollider>().enabled = true;
					button.BroadcastMessage("SetColor", Color.white);
				}
			}
		}
	}

	/// <summary>
	/// Colliders are enabled on every icon. Only building icons are whitened, and their "Selected"
	/// sprite keeps its own color.
	/// </summary>
	public static void SetEnable() {
		if (s_instance) {
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				button.GetComponent<BoxCollider>().enabled = true;
				if (button.buildingType != (BuildingType)(-1)) {
					UISprite[] sprites = button.GetComponentsInChildren<UISprite>();

					foreach (UISprite sprite in sprites) {
						
						if (sprite.name != "Selected") {
							sprite.color = Color.white;
						}
						
					}
				}
			}
		}
	}
	
	public static void SetDisabled() {
		
		if (s_instance) {
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				button.GetComponent<BoxCollider>().enabled = false;
				button.BroadcastMessage("SetColor", Color.gray);
			}
		}
	}
	
	/// <summary>
	/// First disables and greys every building icon, showing the lite overlay when
	/// GameController.isLite(); the remove icon is left as it was. Then re-enables and whitens each
	/// listed type and hides its overlay. For example, passing two types leaves exactly those two
	/// building icons active.
	/// </summary>
	public static void SetSolo(BuildingType[] types) {
		if (s_instance) {
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				if (button.buildingType != (BuildingType)(-1)) {
					button.GetComponent<BoxCollider>().enabled = false;
					button.BroadcastMessage("SetColor", Color.gray);
					
					if (GameController.isLite()) {
	                    Transform liteTransform = button.transform.FindChild("LiteVersion/LiteVersion");
	                    liteTransform.GetComponentInChildren<UISprite>().enabled = true;
	                    liteTransform.GetComponentInChildren<UISprite>().color = Color.white;
					}
				}
			}
			
			foreach (BuildingType type in types) {
				
				foreach (UIBuildingConstructButton button in buttons) {
					if (button.buildingType == type) {
						button.GetComponent<BoxCollider>().enabled = true;
						if (button.buildingType != (BuildingType)(-1)) {
							UISprite[] sprites = button.GetComponentsInChildren<UISprite>();
							foreach (UISprite sprite in sprites) {
								
								if (sprite.name != "Selected") {
									sprite.color = Color.white;
								}
								
							}
							if (GameController.isLite()) {
								Transform liteTransform = button.transform.FindChild("LiteVersion/LiteVersion");
								liteTransform.GetComponentInChildren<UISprite>().enabled = false;
							}
						}
						
					}
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// Returns the first icon whose type matches, or null when there is none or no menu is enabled.
	/// </summary>
	public static UIBuildingConstructButton GetButton(BuildingType type) {
		if (s_instance) {
			UIBuildingConstructButton[] buttons = s_instance.GetComponentsInChildren<UIBuildingConstructButton>();
			foreach (UIBuildingConstructButton button in buttons) {
				if (button.buildingType == type) {
					return button;
				}
			}
		}
		return null;
	}
	
	public void CreateIcons() {
		m_icons = new Dictionary<BuildingType, GameObject>();
		
		List<BuildingType> buildings = SingletonBehaviour<BuildingController>.instance.GetBuildingList();
		
		
		// Every icon shares the grid as its radio root, so checking one icon unchecks the others.
		GameObject item = Instantiate(buildingIcon) as GameObject;
		item.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;
		item.GetComponent<UIBuildingConstructButton>().removeBuilding = true;
		item.GetComponent<UIBuildingConstructButton>().sprite.spriteName = "largeResetIcon";
		item.GetComponent<UIBuildingConstructButton>().sprite.MakePixelPerfect();
		item.GetComponentInChildren<UILabel>().enabled = false;
		
		// The remove icon comes first and is not added to m_icons, so FilterIcons never hides it.
		item.name = "0) Remove";
		item.transform.parent = m_grid.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		
		for (int i = 0; i < buildings.Count; ++i) {
			item = Instantiate(buildingIcon) as GameObject;
			item.GetComponent<UICheckbox>().radioButtonRoot = m_grid.transform;
			item.GetComponent<UIBuildingConstructButton>().buildingType = buildings[i];
			item.GetComponent<UIBuildingConstructButton>().sprite.spriteName = SingletonBehaviour<BuildingController>.instance.GetPrefabName(buildings[i]);
			
			item.name = (i + 1) + ") " + buildings[i];
			item.transform.parent = m_grid.transform;
			// Building icons are placed one unit in front of the remove icon on the z axis.
			item.transform.localPosition = Vector3.forward * -1f;
			item.transform.localScale = Vector3.one;
			
			m_icons.Add(buildings[i], item);
		}
		
		m_grid.Reposition();
		m_gridShift.InitializeArrows();
	}
	
	/// <summary>
	/// Hides every building icon, then shows those available for buildingGroup. A type returned
	/// here with no icon in m_icons throws KeyNotFoundException.
	/// </summary>
	private void FilterIcons() {
		foreach (KeyValuePair<BuildingType, GameObject> pair in m_icons) {
			pair.Value.SetActive(false);
		}
		
		List<BuildingType> buildings = SingletonBehaviour<BuildingController>.instance.GetAvailableBuildingList(buildingGroup);
		
		for (int i = 0; i < buildings.Count; ++i) {
			m_icons[buildings[i]].SetActive(true);
		}
		
		m_grid.Reposition();
	}
}
