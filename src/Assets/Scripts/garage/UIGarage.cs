/*
 * Builds a garage screen with a strip of category icons and a grid of vehicle icons, each vehicle
 * icon holding a live 3D model scaled and tilted to fit. Awake subscribes to three Messenger
 * events, gathers scene components, builds the category menu and then the vehicle menu, and
 * restores the selection saved on the user's garage. Picking a category resets the vehicle to that
 * category's default, shows only that category's icons and refreshes the progress display; picking
 * a vehicle or a custom index toggles the locked overlay, the custom badges and the arrows. The
 * public methods gray out icons and disable their colliders to restrict what can be clicked, and
 * OnDestroy clears the saved selection and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIGarage : MonoBehaviour 
{
	public UIGrid gridVehicules;
	public UIGrid gridCategories;
	public UnityEngine.Object prefabsCategory;
	public GameObject prefabVehicule;
	public Vector3 scaleSelectedCategory = new Vector3(1.2f, 1.2f, 1.2f);
	public GameObject UILocked;

	/// <summary>
	/// Names are looked up by casting a VehicleType index, so this order must match VehicleType's
	/// order for the right sprite to appear.
	/// </summary>
	private enum MinigamesIcon
	{
		smallPoliceIcon,
		smallFirefighterIcon,
		smallCoastguardIcon,
		smallAirplaneIcon,
		smallGVIcon,
		arcticIcon,
	}

	/// <summary>
	/// Per category, maps vehicle name to its icon; CreateVehicleMenu adds a key for every entry of
	/// the category array, including null ones.
	/// </summary>
	private Dictionary<VehicleType, Dictionary<string, VehicleIcon>> m_icones = new Dictionary<VehicleType, Dictionary<string, VehicleIcon>>();
	/// <summary>
	/// Holds icons only for categories whose VehicleCategory is non-null.
	/// </summary>
	private Dictionary<VehicleType, CategoryIcon> iconeCategory = new Dictionary<VehicleType, CategoryIcon>();

	private VehicleType currentCategory;
	/// <summary>
	/// -1 is a sentinel meaning no previous category; UpdateVehiclesMenu branches on it.
	/// </summary>
	private VehicleType m_previousCategory = (VehicleType)(-1);

	//suit le véhicule actuellement sélectionné
	private string currentVehicle;

	private UIDecals m_decals;

	VehicleCategory[]		m_vehicleCategories;	
	private UICustom[] m_customBadge;

	private UIGridShift m_gridShift;

	private SpringPanel m_springPanel;

	private UIArrowGarage[] m_arrows;


	void Awake()
	{
		Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
		Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);
		Messenger<int>.AddListener("OnChangeVehicle", OnChangeVehicle);

		m_decals		= UILocked.GetComponent<UIDecals>();  
		m_gridShift	= GetComponentInChildren<UIGridShift>();
		m_springPanel = gridCategories.transform.parent.GetComponent<SpringPanel>();

		m_arrows = FindObjectsOfType(typeof(UIArrowGarage)) as UIArrowGarage[];

		m_vehicleCategories	= SingletonBehaviour<VehiclePartController>.instance.GetVehicleCategories();

		// OnChangeVehicle maps badge x to customs[x - 1], so the array order by type decides which
		// badge marks which custom.
		m_customBadge = FindObjectsOfType(typeof(UICustom)) as UICustom[];
		//on trie les badges pour qu'ils soient dans le bon orde (du plus petit au plus grand)
		for(int i = 0; i < m_customBadge.Length; i++)
		{
			for(int j = 0; j < m_customBadge.Length; j++)
			{
				if(m_customBadge[i].type < m_customBadge[j].type)
				{
					UICustom tmp = m_customBadge[i];
					m_customBadge[i] = m_customBadge[j];
					m_customBadge[j] = tmp;
				}
			}
		}
	
		currentCategory = User.instance.garage.category;
		// OnSelectCategory runs before the vehicle icons exist, so its icon and vehicle updates
		// find no icons yet; it also needs iconeCategory to hold currentCategory, which Locked
		// indexes directly.
		CreateCategoryMenu();
		OnSelectCategory(currentCategory);

		// Read after OnSelectCategory because that call replaces currentVehicle with the category
		// default. OnDestroy stores an empty string here, in which case OnSelectIcon falls back to
		// the default vehicle.
		currentVehicle = User.instance.garage.vehicle;
		CreateVehicleMenu(m_vehicleCategories);
		UpdateVehiclesMenu(currentCategory);	
		OnSelectIcon(currentVehicle);
		OnSelectVehicle(currentVehicle);
	}

	/// <summary>
	/// Checks only the icon whose key equals the name, unchecking the rest of the current category;
	/// an empty name is replaced by the category's default vehicle.
	/// </summary>
	private void OnSelectIcon(string name)
	{
		gameObject.GetComponentInChildren<UIGridShift>().Reset();
		if(string.IsNullOrEmpty(name))
		{
			name = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(currentCategory);
		}

		if(m_icones.ContainsKey(currentCategory))
		{
			foreach(KeyValuePair<string, VehicleIcon> ic in m_icones[currentCategory])
			{
				if(ic.Key == name)
				{
					ic.Value.gameObject.GetComponent<UICheckbox>().isChecked = true;
				}
				else
				{
					ic.Value.gameObject.GetComponent<UICheckbox>().isChecked = false;
				}
			}
		}
	}

	private void CreateCategoryMenu()
	{
		// Indexes m_vehicleCategories by every VehicleType value, so the array must be at least as
		// long as the enum.
		for(int i = 0; i < Enum.GetValues(typeof(VehicleType)).Length; i++) 
		{
			if(m_vehicleCategories[i] != null)
			{
				GameObject co = Instantiate(prefabsCategory) as GameObject;
				co.GetComponent<UICategoryIcon>().categoryIcon.spriteName = ((MinigamesIcon)i).ToString();
				co.GetComponent<UICheckbox>().radioButtonRoot = gridCategories.transform;

				co.transform.parent = gridCategories.transform;
				
				co.transform.localScale = Vector3.one;
				co.transform.localPosition = Vector3.zero;
				
				Destroy(co.GetComponent<UIPanel>());	
				
				CategoryIcon cIcon = co.GetComponent<CategoryIcon>();
				cIcon.vehicleType = (VehicleType)i;
				iconeCategory.Add(cIcon.vehicleType, cIcon);
			}
		}
		gridCategories.Reposition();
	}

	/// <summary>
	/// Resets every category icon to unit scale first, so only one icon is enlarged at a time.
	/// </summary>
	private void ScaleOnSelected(VehicleType type)
	{
		foreach(KeyValuePair<VehicleType, CategoryIcon> ic in iconeCategory)
		{
			ic.Value.transform.localScale = Vector3.one;
		}

		if(iconeCategory.ContainsKey(type))
		{
			iconeCategory[type].transform.localScale = scaleSelectedCategory;
		}
	}

	private void OnSelectCategory(VehicleType type)
	{	
		ScaleOnSelected(type);
		if(m_springPanel)
		{
			// Scrolls the strip by one cell width per enum value from an offset of 186; with
			// cellWidth 100 and type 2 the target x is -14. It uses the enum value, not the icon's
			// grid slot, so categories with no icon still count.
			m_springPanel.target = new Vector3(186 - ((int)type * gridCategories.cellWidth), 0, 0);
			m_springPanel.enabled = true;
		}

		currentCategory = type;
		currentVehicle = SingletonBehaviour<VehiclePartController>.instance.GetDefaultVehicleForCategory(type);

		UpdateVehiclesMenu(currentCategory);
		OnSelectIcon(currentVehicle);
		OnSelectVehicle(currentVehicle);
	}

	private void OnSelectVehicle(string vehicle)
	{
		currentVehicle = vehicle;
		Locked(currentVehicle);
		// Index 0 stands for the base vehicle, so the locked overlay is hidden whenever the
		// selected vehicle is unlocked.
		OnChangeVehicle(0);
	}

	/// <summary>
	/// index 0 is the base vehicle and index n &gt; 0 refers to customs[n - 1]; for index 2 the
	/// overlay shows only if customs[1] exists and is locked. The whole list is scanned by name, so
	/// an unknown currentVehicle changes nothing.
	/// </summary>
	private void OnChangeVehicle(int index)
	{			
		VehicleCategory category1 = m_vehicleCategories[(int)currentCategory];
		
		if(category1 == null)
			return;
		
		List<VehicleData> vehicleDatasCatOne = category1.GetCombinedVehicleList();
		
		for(int j = 0; j < vehicleDatasCatOne.Count; j++)
		{
			if(vehicleDatasCatOne[j].name == currentVehicle)
			{
				if(vehicleDatasCatOne[j].unlocked)
				{
					if(vehicleDatasCatOne[j].customs.Count > index - 1 && index > 0 && ! vehicleDatasCatOne[j].customs[index - 1].unlocked)
					{
						UILocked.SetActive(true);
						m_decals.SetVehicle(currentVehicle, index);	
					}
					else
					{
						UILocked.SetActive(false);
					}
					
					for(int x = 0; x < m_customBadge.Length; x++)
					{
						// Badge 0 is always hidden; badge x shows when customs[x - 1] exists and
						// is locked.
						if(vehicleDatasCatOne[j].customs.Count > x -1 && x != 0 && ! vehicleDatasCatOne[j].customs[x - 1].unlocked)
						{
							m_customBadge[x].gameObject.SetActive(true);
						}
						else
						{
							m_customBadge[x].gameObject.SetActive(false);
						}
					}
				}
				else
				{
					// A locked vehicle hides the custom overlay and every badge.
					UILocked.SetActive(false);
					for(int k = 0; k < m_customBadge.Length; k++)
					{	
						m_customBadge[k].gameObject.SetActive(false);
					}
				}			
				
				// Arrows appear only when the vehicle has at least one custom, for locked and
				// unlocked vehicles alike.
				if(vehicleDatasCatOne[j].customs.Count == 0)
				{
					for(int l = 0; l < m_arrows.Length; l++)
					{
						m_arrows[l].gameObject.SetActive(false);
					}
				}
				else
				{
					for(int l = 0; l < m_arrows.Length; l++)
					{
						m_arrows[l].gameObject.SetActive(true);
					}
				}
			}
		}
	}

	private void UpdateVehiclesMenu(VehicleType category)
	{
		if(m_previousCategory != (VehicleType)(-1))
		{
			// Detaches and hides the icons of the category held in m_previousCategory.
			foreach(KeyValuePair<string, VehicleIcon> iconeCategory1 in m_icones[m_previousCategory])
			{
				iconeCategory1.Value.transform.parent = null;
				iconeCategory1.Value.gameObject.SetActive(false);
			}
		}
		//on unactive toute les autres catégories
		else
		{
			// While the sentinel is set, every category other than the requested one is hidden
			// instead.
			foreach(KeyValuePair<VehicleType, Dictionary<string, VehicleIcon>> icones in m_icones)
			{
				if(icones.Key != category)
				{
					foreach(KeyValuePair<string, VehicleIcon> iconeCategory2 in icones.Value)
					{
						iconeCategory2.Value.gameObject.SetActive(false);
					}
				}
			}
		}

		//on active la bonne
		if(m_icones.ContainsKey(category))
		{
			foreach(KeyValuePair<string, VehicleIcon> icones in m_icones[category])
			{
				icones.Value.gameObject.SetActive(true);
			}
		}
		
		gridVehicules.Reposition();	
		m_gridShift.InitializeArrows();		
	}

	private void CreateVehicleMenu(VehicleCategory[] categories)
	{
		if(categories == null)
		{
			return;
		}		

		for(int i = 0; i < categories.Length; i++)  
		{
			// Added even for null categories so later ContainsKey checks succeed for every index.
			m_icones.Add((VehicleType)i, new Dictionary<string, VehicleIcon>());

			if(categories[i] != null)
			{
				List<VehicleData> vehicleDatasCat = categories[i].GetCombinedVehicleList();		
				
				Dictionary<string, bool> liteVehicle = new Dictionary<string, bool>();
				if(GameController.isLite())
				{
					liteVehicle = LiteVersionController.instance.GetVehicles;
				}
				
				for(int j = 0; j < vehicleDatasCat.Count; j++)  
				{			
					GameObject go = Create3DGUIObject(vehicleDatasCat[j].name, (VehicleType)i);
					if(!vehicleDatasCat[j].unlocked)
					{
						// Locked vehicles are blacked out and their sprites grayed, except the
						// "Selected" sprite and, in lite mode, "LiteVersion".
						go.AddComponent<VehicleLocker>().SetLocked(Color.black);
						
						
						if(GameController.isLite())
						{
							Transform trans = go.transform.FindChild("LiteVersion/LiteVersion");
							
							// In lite mode the LiteVersion panel is enabled, and its child sprite
							// is shown only for vehicles absent from the lite vehicle dictionary.
							go.transform.FindChild("LiteVersion").GetComponent<UIPanel>().enabled = true;
							if(liteVehicle.ContainsKey(vehicleDatasCat[j].name))
							{		
								trans.GetComponentInChildren<UISprite>().enabled = false;
							}
							else
							{
								trans.GetComponentInChildren<UISprite>().enabled = true;							
							}
						}
						
						
						UISprite[] uis = go.GetComponentsInChildren<UISprite>();
						foreach(UISprite ui in uis)
						{
							if(GameController.isLite())
							{
								if(ui.name != "Selected" && ui.name != "LiteVersion") //probablement mieux en utilisant les tags
								{
									ui.color = Color.gray;
								}
							}
							else
							{
								if(ui.name != "Selected")
								{
									ui.color = Color.gray;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates one vehicle icon with a 3D model inside, parents it to the vehicle grid and
	/// registers it under its category; a name repeated within a category makes Dictionary.Add
	/// throw. The icon is registered even when the factory returns nothing.
	/// </summary>
	private GameObject Create3DGUIObject(string name, VehicleType category)
	{
		//instanciation de l'item sur atlas provenant du prefabVehicle
		GameObject go = Instantiate(prefabVehicule) as GameObject;
		UIVehicleIcon icon = go.GetComponent<UIVehicleIcon>();
		
		//instanciation du véhicule dans la scène pour faire le screenshot
		GameObject v = SingletonBehaviour<VehicleFactory>.instance.Create(name, false);		
		
		//si le véhicule a bien été instancié
		if(v)
		{
			MeshRenderer[] childs = v.GetComponentsInChildren<MeshRenderer>();	
			v.transform.position = Vector3.zero;	
			v.transform.rotation = Quaternion.identity;

			// Starting from zero-size bounds at the origin, and placing the model at the origin
			// first, keeps the measured box around the unrotated, unscaled model; renderers named
			// with "shadow" are left out.
			Bounds bound = new Bounds(Vector3.zero, Vector3.zero);	
			for(int i = 0; i < childs.Length; i++)
			{
				if(childs[i].name.ToLower().Contains("shadow"))
				{
					continue;
				}
				bound.Encapsulate(childs[i].bounds);
			}

			//calcul du scale du véhicule
			float scaleVehicle = Mathf.Min(100 / Mathf.Max(bound.size.x, bound.size.z), 75 / bound.size.y);

			//attachement du véhicule à l'UI
			v.transform.parent = icon.position.transform;
			//On force un Forward "Correct" (qui est inversé par le Forward -> si on fait un -1 il est correct sinon il est inversé...) du véhicule pour pouvoir bien positionné la position dans l'UI
			v.transform.forward *= -1;
			v.transform.localPosition = Vector3.up * 10;
			v.transform.localRotation = Quaternion.identity;

			// The yaw and pitch are applied in world space after the local rotation is reset,
			// giving every model the same three-quarter view.
			v.transform.Rotate(new Vector3(0.0f, 225.0f, 0.0f), Space.World);
			v.transform.Rotate(new Vector3(-30.0f, 0.0f, 0.0f), Space.World);		


			//on change le layer de l'objet dans la 3D
			v.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
			v.transform.localScale = Vector3.one * scaleVehicle;		
			v.SetActive(true);			
		}
		go.GetComponent<UICheckbox>().radioButtonRoot = gridVehicules.transform;		

		//config des icones
		go.transform.parent = gridVehicules.transform;		
		go.transform.localPosition	= Vector3.zero;	
		go.transform.localScale	= Vector3.one;		

		VehicleIcon icone = go.GetComponent<VehicleIcon>();
		icone.vehicle = name;
		
		Destroy(go.GetComponent<UIPanel>());
		m_icones[category].Add(name, icone);

		return go;
	}

	/// <summary>
	/// Marks the current category icon as starting checked, then shows the purchase progress on the
	/// category's current vehicle only when it is also the selected vehicle, hiding it when another
	/// is selected; other icons are left untouched.
	/// </summary>
	private void Locked(string vehicle)
	{
		iconeCategory[currentCategory].GetComponent<UICheckbox>().startsChecked = true;

		if(m_vehicleCategories[(int)currentCategory] != null && m_vehicleCategories[(int)currentCategory].GetCurrent() != null)
		{
			string defaultVehicle = m_vehicleCategories[(int)currentCategory].GetCurrent().name;
			
			if(m_icones.ContainsKey(currentCategory)) {            
				
				foreach(KeyValuePair<string, VehicleIcon> icone in m_icones[currentCategory])  
				{
					UIVehicleIcon uiVehicle = icone.Value.GetComponent<UIVehicleIcon>();
					
					if(uiVehicle != null)
					{
						if(icone.Key == defaultVehicle)
						{
							if(icone.Key == vehicle)
							{
								uiVehicle.UIProgress.SetActive(true);
								uiVehicle.SetProgress(m_vehicleCategories[(int)currentCategory].count, m_vehicleCategories[(int)currentCategory].GetCurrent().cost, currentCategory);
								
							}
							else
							{
								uiVehicle.UIProgress.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaves only unlocked vehicles of the current category clickable and grays the locked ones,
	/// except their "Selected" sprite.
	/// </summary>
	public void SetSolo()
	{
		if(m_icones.ContainsKey(currentCategory)) 
		{            
			
			foreach(KeyValuePair<string, VehicleIcon> icone in m_icones[currentCategory]) 
			{
				bool solo = SingletonBehaviour<VehiclePartController>.instance.IsUnlocked(icone.Key);
				icone.Value.GetComponent<BoxCollider>().enabled = solo;
				
				if(!solo)
				{
					UISprite[] uis = icone.Value.GetComponentsInChildren<UISprite>();
					foreach(UISprite ui in uis)
					{
						if(ui.name != "Selected")
						{
							ui.color = Color.gray;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Disables clicks on every vehicle icon of the current category and grays them.
	/// </summary>
	public void LockedAllVehicleIcons()
	{
		if(m_icones.ContainsKey(currentCategory)) 
		{
			foreach(KeyValuePair<string, VehicleIcon> icone in m_icones[currentCategory]) 
			{
				icone.Value.GetComponent<BoxCollider>().enabled = false;

				UISprite[] uis = icone.Value.GetComponentsInChildren<UISprite>();
				foreach(UISprite ui in uis)
				{
					if(ui.name != "Selected")
					{
						ui.color = Color.gray;
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaves only the named vehicle clickable in the current category; all other icons are grayed.
	/// </summary>
	public void SetSolo(string vehicle)
	{
		if(m_icones.ContainsKey(currentCategory)) 
		{
			foreach(KeyValuePair<string, VehicleIcon> icone in m_icones[currentCategory]) 
			{			
				bool solo = (vehicle == icone.Key);
				
				icone.Value.GetComponent<BoxCollider>().enabled = solo;
				
				if(!solo)
				{
					UISprite[] uis = icone.Value.GetComponentsInChildren<UISprite>();
					foreach(UISprite ui in uis)
					{
						if(ui.name != "Selected")
						{
							ui.color = Color.gray;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Disables the collider on every category icon, including the chosen one, and grays all but
	/// the chosen category; an out-of-range category does nothing.
	/// </summary>
	public void SetCategorySolo(int category)
	{
		if(m_vehicleCategories.Length > category)
		{
			for(int i = 0; i < m_vehicleCategories.Length; i++)
			{
				if(!iconeCategory.ContainsKey((VehicleType)i))
					continue;

				iconeCategory[(VehicleType)i].gameObject.collider.enabled = false;
				
				if(category != i)
				{
					UISprite[] uis = iconeCategory[(VehicleType)i].GetComponentsInChildren<UISprite>();
					foreach(UISprite ui in uis)
					{
						if(ui.name != "Selected")
						{
							ui.color = Color.gray;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Disables and grays every category icon.
	/// </summary>
	public void LockedAllCategoryIcons()
	{
		foreach(CategoryIcon cIcon in iconeCategory.Values)
		{
			cIcon.gameObject.collider.enabled = false;

			UISprite[] uis = cIcon.GetComponentsInChildren<UISprite>();
			foreach(UISprite ui in uis)
			{
				if(ui.name != "Selected")
				{
					ui.color = Color.gray;
				}
			}
		}
	}

	/// <summary>
	/// Resets the saved selection so the next garage opens on Police with its default vehicle, and
	/// removes the listeners added in Awake.
	/// </summary>
	void OnDestroy()
	{
		User.instance.garage.vehicle = string.Empty;
		User.instance.garage.category = VehicleType.Police;

		Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
		Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);	
		Messenger<int>.RemoveListener("OnChangeVehicle", OnChangeVehicle);
	}
}
