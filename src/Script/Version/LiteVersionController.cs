using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handle the core logic of the Lite Version XML Content. Here is a short documentation.
///
/// I. How it works?
/// 
/// When the game is launched we will check if it's the lite version by looking at GameController.isLite().
/// If the GameController.isLite() is true we will disable some in-game components like neighborhoods,
/// buildings, vehicles, items etc... by checking in "Resources/GameData/LiteVersionContent.xml" the content
/// we can or not unlock.
///
/// You can override the content by just setting up the asset parameter in the Unity inspector :
/// LiteVersionController.asset = "custom_content_file.xml" (the asset parameter is a TextAsset).
/// It will override the variable m_content with a new content that you have defined.
///
/// II. How to setup a new content ?
/// 
/// - Check the inspector "LiteVersionController.asset" and look at the content of "Resources/GameData/LiteVersionContent.xml" > asset.text
///   > This will give you a good information
/// - Create your new one & override the asset in the inspector
/// - or edit/replace LiteVersionContent.xml located in "Resources/GameData/LiteVersionContent.xml" (NOT RECOMMENDED)
/// 
/// III. Important things to know when you export in Lite mode.
/// 
/// If the user is unlocking a vehicle in the lite version, we will keep this information in a custom list
/// that is stored with the user data.
/// </summary>

public class LiteVersionController : SingletonBehaviour<LiteVersionController>
{
	/// <summary>
	/// Compared with Application.loadedLevelName in Start, so these must match the scene names
	/// exactly.
	/// </summary>
	public const string LITE_CITY_NAME       = "City";
	public const string LITE_PLAZA_NAME      = "Plaza";
	public const string LITE_GARAGE_NAME     = "Garage";
	public const string LITE_ARCTIC_CITY_NAME = "Arctic";
	public TextAsset asset;

	private TutorialStage m_stage;
	private LiteContent m_content;
	private Dictionary<string, bool> m_vehicles = new Dictionary<string, bool>();
	private List<BuildingType> m_buildings = new List<BuildingType>();
	private List<string> m_items = new List<string>();

	public Dictionary<string, bool> GetVehicles 
	{
		get { return m_vehicles; }
	}

	protected override void Awake ()
	{
		base.Awake ();
		// Hooks and content load only in lite builds, and OnDestroy unhooks under the same check.
		if (GameController.isLite()) 
		{
			User.onWillSave += HandleUserWillSave;
			User.onDidLoad += HandleUserDidLoad;
			User.onPurge += HandleUserPurge;
			Initialize();
			// Runs in Awake, so it reads the tutorial stage before Start, and only in the City
			// scene.
			LiteVehicles();
		}
	}

	void Start ()
	{
		if (GameController.isLite()) 
		{
			if (Application.loadedLevelName == LITE_CITY_NAME)  
			{
				StartCoroutine (LiteCity());
			} 
			else if (Application.loadedLevelName == LITE_ARCTIC_CITY_NAME)
			{
				// Arctic runs the same LiteCity coroutine, including its tutorial-stage handling.
				StartCoroutine(LiteCity());
			}
			else if (Application.loadedLevelName == LITE_PLAZA_NAME)
			{
				StartCoroutine (LitePlaza());
			}
			else if (Application.loadedLevelName == LITE_GARAGE_NAME)
			{
				StartCoroutine (LiteGarage());
			}
		}
	}

	private void Initialize()
	{
		if (GameController.isLite())
		{
			// An asset set in the inspector wins; otherwise the Resources file is loaded.
			if(null == asset) 
			{
				asset = Resources.Load("GameData/LiteVersionContent", typeof (TextAsset)) as TextAsset;
			}
			
			m_content = Load(asset);
		}
	}

	protected override void OnDestroy ()
	{
		// Must mirror the Awake check so the handlers removed are the ones that were added.
		if (GameController.isLite()) 
		{
			User.onWillSave -= HandleUserWillSave;
			User.onDidLoad -= HandleUserDidLoad;
			User.onPurge -= HandleUserPurge;
		}

		base.OnDestroy ();
	}

	private void HandleUserDidLoad (UserData data)
	{
		// Saved entries overwrite matching names in m_vehicles; names not in the save keep their
		// values.
		m_stage = data.tutorialStage;
		foreach (LiteVehicle vehicle in data.liteVehicles)
		{
			 if (!m_vehicles.ContainsKey(vehicle.name))
			 {
			 	m_vehicles.Add(vehicle.name, vehicle.unlocked);
			 }
			 else
			 {
			 	m_vehicles[vehicle.name] = vehicle.unlocked;
			 }
		}
	}

	private void HandleUserWillSave (UserData data)
	{
		// The saved list is rebuilt entirely from m_vehicles.
		data.liteVehicles.Clear();
		foreach (KeyValuePair<string, bool> kvp in m_vehicles) 
		{
         	LiteVehicle veh = new LiteVehicle(kvp.Key, kvp.Value);
			data.liteVehicles.Add(veh);
		}
	}

	private void HandleUserPurge(UserData data)
	{
		// Only reloads m_content; m_vehicles, m_buildings and m_items keep their entries.
		Initialize();
	}

	private IEnumerator LiteCity()
	{
		// Waiting one frame lets other objects finish Start before the UI and the tutorial stage
		// are read.
		yield return null;
		if (GameController.isLite()) 
		{
			GameObject obj = GameObject.FindGameObjectWithTag("UIRoot");
			if(obj)
			{
				// Search the RedeemCode Button GameObject
				Transform redeemCode = obj.transform.FindChild("Camera/Anchor - Left/Buttons/Redeem Code Button");
				if (redeemCode) 
				{
					// Remove RedeemCode Button Form the GameObject
					UnityEngine.Object.Destroy(redeemCode.gameObject);
				} 
				else
				{
					UnityEngine.Debug.LogWarning("The RedeemCode path 'Camera/Anchor - Left/Buttons/Redeem Code Button' is not correct !");
				}
			}

			// Building names must match BuildingType values, since they are converted through
			// GetEnumFromString.
			foreach (LiteBuilding building in m_content.buildings) 
			{
				m_buildings.Add(EnumExtensions.GetEnumFromString<BuildingType>(building.name));
			}
			
			foreach (LiteItem item in m_content.items) 
			{
				m_items.Add(item.name);
			}

			// After the tutorial, locked neighborhoods are sealed off. During the earlier stages,
			// that stage's tutorial building joins the allowed list.
			if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked ||
			    SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed) 
			{
				LockNeighborhoods();
			} 
			else if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Intro || 
			         SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Construction) 
			{
				m_buildings.Add(SingletonBehaviour<TutorialController>.instance.buildingTutorial);
			} 
			else if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Neighborhoods || 
			         SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.MissionBuildings) 
			{
				m_buildings.Add(SingletonBehaviour<TutorialController>.instance.buildingMissionTutorial);
			}

			// The menus are limited to exactly these buildings and items.
			UIBuildingMenu.SetSolo(m_buildings.ToArray());
			UIItemMenu.SetSolo(m_items.ToArray());
		}
	}

	private IEnumerator LiteArctic()
	{
		yield return null;
		if (GameController.isLite()) 
		{
			GameObject obj = GameObject.FindGameObjectWithTag("UIRoot");
			if(obj)
			{
				// Search the RedeemCode Button GameObject
				Transform redeemCode = obj.transform.FindChild("Camera/Anchor - Left/Buttons/Redeem Code Button");
				if (redeemCode) 
				{
					// Remove RedeemCode Button Form the GameObject
					UnityEngine.Object.Destroy(redeemCode.gameObject);
				} 
				else
				{
					UnityEngine.Debug.LogWarning("The RedeemCode path 'Camera/Anchor - Left/Buttons/Redeem Code Button' is not correct !");
				}
			}

			foreach (LiteBuilding building in m_content.buildings) 
			{
				m_buildings.Add(EnumExtensions.GetEnumFromString<BuildingType>(building.name));
			}

			foreach (LiteItem item in m_content.items) 
			{
				m_items.Add(item.name);
			}

			UIBuildingMenu.SetSolo(m_buildings.ToArray());
			UIItemMenu.SetSolo(m_items.ToArray());
		}
	}

	private IEnumerator LitePlaza()
	{
		yield return null;
		if (GameController.isLite() && Application.loadedLevelName == LITE_PLAZA_NAME) 
		{		
			CustomMinifig[] minifigs = UnityEngine.Object.FindObjectsOfType(typeof(CustomMinifig)) as CustomMinifig[];
	
			// middle = floor(n/2) + n%2, e.g. 5 minifigs gives 3 and 4 gives 2. Only that index
			// keeps its collider.
			int pair = minifigs.Length % 2;
			int middle = ((int)(minifigs.Length * .5f)) + pair;
			for (int i = 0; i < minifigs.Length; i++) 
			{
				if (i != middle) 
				{
					minifigs[i].collider.enabled = false;
				}
			}
		}
	}

	private void LiteVehicles()
	{
		if (GameController.isLite() && Application.loadedLevelName == LITE_CITY_NAME) 
		{
	
			if (SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.ShowVehicleUnlocked ||
			    SingletonBehaviour<TutorialController>.instance.stage == TutorialStage.Completed) 
			{

				// Everything is locked first, then only entries marked true are unlocked again.
				SingletonBehaviour<VehiclePartController>.instance.LockAllVehicles();
				for (int i = 0; i < m_content.vehicles.Length; i++) 
				{
					// Content defaults fill only names still missing, so unlock states loaded from
					// the save are kept.
					if (m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name))
					{
						m_vehicles.Add(m_content.vehicles[i].name, m_content.vehicles[i].unlocked);
					}
				}
			
				// Iterating a copy keeps the enumeration valid even if UnlockVehicle changes
				// m_vehicles, such as through SetUnlockedVehicle.
				Dictionary<string, bool> dict = new Dictionary<string, bool>();
				foreach (KeyValuePair<string, bool> kvp in m_vehicles) 
				{
					dict.Add(kvp.Key, kvp.Value); 
				}

				foreach (KeyValuePair<string, bool> kvp in dict) 
				{
					if (kvp.Value)
					{
						SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(kvp.Key, 0);
					}
				}
			}
		}
	}

	private IEnumerator LiteGarage()
	{
		yield return null;
		if (GameController.isLite() && Application.loadedLevelName == LITE_GARAGE_NAME)
		{
			for (int i = 0; i < m_content.vehicles.Length; i++) 
			{
				if (m_vehicles.Count < m_content.vehicles.Length && !m_vehicles.ContainsKey(m_content.vehicles[i].name))
				{
					m_vehicles.Add(m_content.vehicles[i].name, m_content.vehicles[i].unlocked);
				}
			}
		}
	}

	private void LockNeighborhoods()
	{
		Neighborhood[] neighborhoods = Neighborhood.GetAll();
		foreach (Neighborhood neighborhood in neighborhoods) 
		{
			// Only locked neighborhoods are touched. Their buy button, line and cost are hidden,
			// and the LiteVersion sprite is shown.
			if (!neighborhood.unlocked)
			{
				if (neighborhood.lockRoot)
				{
					neighborhood.lockRoot.SetActive(true);
				}

				if (neighborhood.buildings)
				{
					// Sends false to SetupBuildings on every child; children without that method
					// are skipped.
					neighborhood.buildings.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
				}

				if (neighborhood.environement)
				{
					neighborhood.environement.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
				}

				UINeighborhood ninghborhoodUI = neighborhood.gameObject.GetComponentInChildren<UINeighborhood>();
				if (ninghborhoodUI)
				{
					Transform buttonTrans = ninghborhoodUI.transform.FindChild("UILocked/Unlockable/Animation/Button");
					Transform lineTrans = ninghborhoodUI.transform.FindChild("UILocked/Unlockable/Animation/Line");
					Transform costTrans = ninghborhoodUI.transform.FindChild("UILocked/Unlockable/Animation/Cost");
					Transform commingSoonTrans = ninghborhoodUI.transform.FindChild("UILocked/Unlockable/Animation/LiteVersion");
					if (buttonTrans)
						buttonTrans.gameObject.SetActive(false);
					if (lineTrans)
						lineTrans.gameObject.SetActive(false);
					if (costTrans)
						costTrans.gameObject.SetActive(false);
					if (commingSoonTrans)
						commingSoonTrans.gameObject.GetComponent<UISprite>().enabled = true;
				}

				// activeRoot must be assigned on every locked neighborhood.
				neighborhood.activeRoot.SetActive(false);
			}
		}
	}

	private LiteContent Load(TextAsset asset) 
	{
		LiteContent result = null;
		// A null asset yields null content, while LiteCity, LiteVehicles and LiteGarage all read
		// m_content.
		if (null != asset)
		{
			using (StreamReader textStreamReader = new StreamReader(new MemoryStream(asset.bytes)))
			{
				// The root must be "LiteVersion", matching LiteContent's XmlRoot.
				XmlRootAttribute xRoot = new XmlRootAttribute();
		    	xRoot.ElementName = "LiteVersion";
				xRoot.IsNullable = true;

				XmlSerializer deserializer = new XmlSerializer(typeof(LiteContent), xRoot);
				result = (LiteContent)deserializer.Deserialize(textStreamReader);
		    	return result;
			}
		}

		return result;
	}

	public void SetUnlockedVehicle(string name)
	{
		// Marks the vehicle unlocked, adding it if new; HandleUserWillSave stores it with the user
		// data.
		if (m_vehicles.ContainsKey(name))
		{
			m_vehicles[name] = true;
		}
		else
		{	
			m_vehicles.Add(name, true);
		}
	}
}
