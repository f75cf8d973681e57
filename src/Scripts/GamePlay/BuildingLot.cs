/*
 * Runs one city lot. One frame after Start it reads the lot's saved building type for its id and
 * builds the model under m_modelContainer: an empty lot, a rigged construction model, or a
 * low-poly finished model. Three type fields track different things. m_typeActive is the built and
 * saved type, m_typeSelected is the menu's current choice, and m_typeVisible is what is on screen,
 * so hover previews change the model without touching saved state. Construction runs as the
 * Construct coroutine and, when it finishes, writes the new type to User. Selecting the lot locks
 * the camera and opens UIBuildingMenu; unselecting restores the active model. onChange fires after
 * Init and after each construction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public delegate void BuildingLotChangedDelegate(BuildingLot lot);

public class BuildingLot : Lot {

	/// <summary>
	/// Construction animations play at the fast speed while the lot is not selected and at normal
	/// speed while it is.
	/// </summary>
	const float ANIM_FAST_SPEED = 10.0f;
	const float ANIM_NORM_SPEED = 1.0f;

	public event BuildingLotChangedDelegate onChange;
	
	/// <summary>
	/// (BuildingType)(-1) is the value used throughout for "no building"; it selects the empty-lot
	/// model.
	/// </summary>
	private BuildingType m_typeActive = (BuildingType)(-1);
	private BuildingType m_typeSelected = (BuildingType)(-1);

	public BuildingType buildingType {
		get { return m_typeActive; }
	}
	
	private BuildingType m_typeVisible = (BuildingType)(-1);

	private Dictionary<string, ItemLot> m_items = new Dictionary<string, ItemLot>();

	public float targetZoom = 0.8f;
	public float targetAngle = 15f;
	/// <summary>
	/// Holds the camera zoom read in LockCamera, which UnlockCamera restores. The 0.5 applies only
	/// until the first lock.
	/// </summary>
	private float m_zoom = 0.5f;

	private AudioSource m_audio;

	/// <summary>
	/// True while Construct runs. It blocks new construction in ConstructBuilding and blocks
	/// previews in SetVisibleBuilding.
	/// </summary>
	private bool m_onConstuction;

	public bool IsOnConstruction { 
		get { return m_onConstuction; } 
	}

	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
		StartCoroutine(LateStart());
	}
	
	/// <summary>
	/// Waits one frame before Init, and skips Init if the component was disabled during that frame.
	/// </summary>
	private IEnumerator LateStart() {
		yield return 0;
		if (enabled) {
			Init();
		}
	}

	private void Init() {
		// A null or empty id means no saved building, so the lot starts empty.
		m_typeActive = string.IsNullOrEmpty(id) ? (BuildingType)(-1) : SingletonBehaviour<User>.instance.GetBuildingType(id);
		m_typeSelected = m_typeActive;

		if (m_typeActive != (BuildingType)(-1)) {
			GameObject building = CreateBuilding(m_typeActive, BuildingCategory.LowPoly);
			CreateItems();
			HideEmptyItems();
			
			if (null == building) {
				Debug.LogError("Failure when trying to instantiate building prefab of type '" + m_typeActive + "', make sure it is added to the JobFactory");
			}

	    	// Dispatches one BuildingJob on the new building, picked at random. Random.Range with
	    	// ints excludes its upper bound, so with 3 jobs the index is 0, 1 or 2.
	    	BuildingJob[] buildingJobs = building.GetComponentsInChildren<BuildingJob>();
	    	if (buildingJobs.Length > 0) {
	   	    	int index = UnityEngine.Random.Range(0, buildingJobs.Length);
	   	    	buildingJobs[index].DispatchJob(this);
	   	 	} 
		}
		else {
			CreateEmptyLot();
		}

		if (onChange != null) {
			onChange(this);
		}

		SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
	}

	/// <summary>
	/// Reached through SendMessage from UIConfirmConstruction. It does nothing if the type is
	/// already built or a construction is running. On a successful purchase it restores the active
	/// model, clears the lot's items from ItemController and starts construction; on a failed
	/// purchase it broadcasts "UI_NoStud".
	/// </summary>
	private void ConstructBuilding(BuildingType type) {
		if (m_typeActive != type && !m_onConstuction) {
			if (SingletonBehaviour<BuildingController>.instance.PurchaseBuilding(type)) {
				SetActiveVisible();
				SingletonBehaviour<ItemController>.instance.RemoveAllItemsFromLot(id);
				OnConstruct(type);
			}
			else {
		        Messenger.Broadcast("UI_NoStud", MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	
	public override void OnSelectLot() {
		base.OnSelectLot();
		
		LockCamera();
		UIBuildingMenu.Show();
		UIBuildingMenu.SetTarget(gameObject);
		
		// While the lot is selected, any running construction slows to normal speed; OnUnselectLot
		// speeds it back up.
		ConstructionAnimation construction = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation)); 
		if (construction) {
			construction.timeScale = ANIM_NORM_SPEED;
		}
		
		ShowEmptyItems();
		UnlockItems();
		
		m_selected = true;
		
		// The lot's own collider stays off while it is selected and is switched back on at the end
		// of OnUnselectLot.
		collider.enabled = false;
	}
		
	public override void OnUnselectLot(bool swap) {
		base.OnUnselectLot(swap);
		
		LockItems();
		SetActiveVisible();
		
		// The camera and the menu are restored only when swap is true.
		if (swap) {
			UnlockCamera();
			UIBuildingMenu.Hide();
		}

		ConstructionAnimation construction = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation));
		if(construction) {
			construction.timeScale = ANIM_FAST_SPEED;
		}
		
		// Empty item spots are hidden one frame later through WaitAndHideEmptyItems rather than at
		// once.
		StartCoroutine(WaitAndHideEmptyItems());
		
		m_selected = false;

		SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();

		collider.enabled = true;
	}
	
	private void OnConstruct(BuildingType buildingType) {
		// Stops any running Construct by name. Unity's string form of StopCoroutine stops only
		// coroutines started by name, which is why the coroutine is started with
		// StartCoroutine("Construct", ...) below.
		StopCoroutine("Construct");

		ConstructionAnimation construction = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation)); 
		if (construction) {
			construction.Stop();
		}

		StartCoroutine("Construct", buildingType);

	}
	
	/// <summary>
	/// If a different type is shown, it is first played in reverse (deconstructed). The new type is
	/// then built as a rig, its animation plays, and the rig is replaced by the low-poly model.
	/// Passing (BuildingType)(-1) ends on the empty lot instead. Afterwards the type is stored in
	/// m_typeActive and in User, then saved.
	/// </summary>
	private IEnumerator Construct(BuildingType buildingType) {
		
		m_onConstuction = true;
		
		m_typeSelected = buildingType;

		// deconstruct building if necessary
		ConstructionAnimation constructionAnimation = null;
		BuildingTag tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
		if (tag) {
			if (tag.type != buildingType) {

				// A non-LowPoly tag means a rig is still standing mid-construction. The rig is
				// rebuilt for the old type and skipped to its end, so the reverse animation starts
				// from a complete building.
				if (tag.category != BuildingCategory.LowPoly) {
					
					CreateBuilding(tag.type, BuildingCategory.Rig);
					
					constructionAnimation = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation)); 
					tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
					if (null != tag) {
						tag.purchased = true;
					}
					if (constructionAnimation) {
						constructionAnimation.SkipToEnd();
					}
					
				}
				
				constructionAnimation = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation)); 
				if (constructionAnimation) {
					Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.RewindBrick, null, MessengerMode.DONT_REQUIRE_LISTENER);
					constructionAnimation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;
					// Yielding on the animation's own coroutine suspends Construct until the
					// reverse playback finishes.
					yield return constructionAnimation.StartCoroutine("PlayReversed");
				}

			} else if (tag.category == BuildingCategory.LowPoly) {
				// The requested type is already shown as a finished low-poly model, so the
				// coroutine ends here.
				yield break;
			}
		}
		
		if (buildingType != (BuildingType)(-1)) {
			CreateBuilding(buildingType, BuildingCategory.Rig);	
			tag = (BuildingTag)m_modelContainer.GetComponentInChildren(typeof(BuildingTag));
			
			constructionAnimation = (ConstructionAnimation) m_modelContainer.GetComponentInChildren(typeof(ConstructionAnimation)); 
			if (constructionAnimation) {
				
                Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, null, MessengerMode.DONT_REQUIRE_LISTENER);
				constructionAnimation.timeScale = m_selected ? ANIM_NORM_SPEED : ANIM_FAST_SPEED;
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["category"] = "Building";
				data["action"] = "Constructed";
				data["label"] = buildingType.ToString();
				// The analytics event is logged only when the rig has a ConstructionAnimation.
				SingletonBehaviour<AnalyticsManager>.instance.LogEvent(data);
				yield return constructionAnimation.StartCoroutine("Play");
			}
			
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		
			// Building the low-poly model also rebuilds m_items, so the item spots can be shown or
			// hidden right after.
			GameObject building = CreateBuilding(buildingType, BuildingCategory.LowPoly);		
			if (!m_selected) {
				HideEmptyItems();
			} else {
				ShowEmptyItems();
			}
			
			BuildingJob[] buildingJobs = building.GetComponentsInChildren<BuildingJob>();
			if (buildingJobs.Length > 0) {
				int index = UnityEngine.Random.Range(0, buildingJobs.Length);
				buildingJobs[index].DispatchJob(this);
			}
			
			// Lets other components on this GameObject react to the finished building.
			SendMessage("OnCompleteConstruction", buildingType, SendMessageOptions.DontRequireReceiver);
		}
		else {
			Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.Contruction, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
		
			CreateEmptyLot();
			buildingType = (BuildingType) (-1);
		}

		m_typeActive = buildingType;
		
		if (onChange != null) {
			onChange(this);
		}
		
		SingletonBehaviour<User>.instance.SetBuildingType(id, buildingType);
		SingletonBehaviour<User>.instance.Save();		
		
		// When the lot is still selected, this neighborhood update is left to OnUnselectLot, which
		// also calls it.
		if (!m_selected) {
			SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
		}

		m_onConstuction = false;
		
	}
	
	public void SetSelectedBuilding(BuildingType type) {
		m_typeSelected = type;
	}
	
	/// <summary>
	/// Previews a type from the menu, doing nothing if it is already shown or a construction is
	/// running. Items are restored only when the previewed type is the active one; for any other
	/// type the item spots are locked and the empty ones hidden.
	/// </summary>
	public void SetVisibleBuilding(BuildingType type) {	
		if (type != m_typeVisible) {
			if (!m_onConstuction) {
				
				if (type != (BuildingType)(-1)) {
					CreateBuilding(type, BuildingCategory.LowPoly);
					if (type == m_typeActive) {
						CreateItems();
					} else {
						LockItems();
						HideEmptyItems();	
					}

				} else {
					CreateEmptyLot();
				}
			}
		}
	}
	
	public void SetSelectedVisible() {
		SetVisibleBuilding(m_typeSelected);
	}
	
	public void SetActiveVisible() {
		SetVisibleBuilding(m_typeActive);
	}

	/// <summary>
	/// Each saved item's spotID must be a key in m_items, which CreateBuilding fills from the
	/// low-poly model. An ID with no matching spot throws KeyNotFoundException.
	/// </summary>
	public void CreateItems() {

		List<BuildingItem> items = SingletonBehaviour<ItemController>.instance.GetItemListForLot(id);
		
		for (int i = 0; i < items.Count; ++i) {
			m_items[items[i].spotID].Init(items[i].name);
		}

	}
	
	private IEnumerator WaitAndHideEmptyItems() {
		yield return 0;
		HideEmptyItems();
	}
	
	/// <summary>
	/// Only empty spots are toggled; spots holding an item stay visible.
	/// </summary>
	public void HideEmptyItems() {
		foreach (KeyValuePair<string, ItemLot> pair in m_items) {
			if (pair.Value.empty) {
				pair.Value.SetItemHidden(true);
			}
		}
	}

	public void ShowEmptyItems() {
		foreach (KeyValuePair<string, ItemLot> pair in m_items) {
			if (pair.Value.empty) {
				pair.Value.SetItemHidden(false);
			}
		}
	}

	public void LockItems() {
		foreach (KeyValuePair<string, ItemLot> pair in m_items) {
			pair.Value.collider.enabled = false;
		}
	}
	
	public void UnlockItems() {
		foreach (KeyValuePair<string, ItemLot> pair in m_items) {
			pair.Value.collider.enabled = true;
		}
	}
	
	private void LockCamera() {
		Camera.main.SendMessage("Focus", transform);
		Camera.main.SendMessage("SetZoom", targetZoom);
		
		m_zoom = Camera.main.GetComponent<CameraZoom>().zoom;
		
		// The base yaw faces the camera back along the lot's front, offset by targetAngle toward
		// the side the camera already looks from. Example: a lot facing +Z gives 180, so the
		// rotation becomes 195 when AngleDirection returns -1 and 165 otherwise.
		float angle = Quaternion.LookRotation(-transform.forward).eulerAngles.y;
		Vector3 current = Camera.main.transform.forward;
		current.y = 0;
		
		float direction = MathUtil.AngleDirection(transform.forward, current, Vector3.up);
		if (direction == -1f) {
			angle += targetAngle;
		} else {
			angle -= targetAngle;
		}
		
		Camera.main.SendMessage("SetRotation", angle);
		// Camera input, UI controls and the TopDownBoundingArea stay off until UnlockCamera and
		// UnfocusAfterSeconds turn them back on.
		Camera.main.BroadcastMessage("SetInputEnabled", false);
		
		GameObject uiRoot = GameObject.FindWithTag("UIRoot");
		if (uiRoot) {
			uiRoot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
		}
		
		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bounds) {
			bounds.enabled = false;
		}
	}
	
	private void UnlockCamera() {
		Camera.main.SendMessage("SetZoom", m_zoom);
		// Rotation returns to a fixed 45 degrees, whatever it was before the lock.
		Camera.main.SendMessage("SetRotation", 45f);
		
		TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
		if (bounds) {
			bounds.smooth = ANIM_FAST_SPEED;
			bounds.enabled = true;
		}
		
		GameObject uiRoot = GameObject.FindWithTag("UIRoot");
		if (uiRoot) {
			uiRoot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
		}
		
		// Camera input comes back after 0.35 s unless OnFocused cancels the coroutine first.
		StartCoroutine("UnfocusAfterSeconds", 0.35f);
		if (bounds) {
			bounds.smooth = 0;
		}
	}
	
	public void OnFocused(GameObject obj) {
		StopCoroutine("UnfocusAfterSeconds");
	}
	
	IEnumerator UnfocusAfterSeconds(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		Camera.main.SendMessage("OnUnfocus");
		Camera.main.BroadcastMessage("SetInputEnabled", true);
	}
	
	/// <summary>
	/// Replaces whatever model is in the container and clears m_items. For LowPoly models, every
	/// ItemLot under this lot is renamed "L1", "L2", … in the order GetComponentsInChildren returns
	/// them, and these names are the spotIDs that CreateItems looks up.
	/// </summary>
	public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category) {
		m_modelContainer.DestroyAllChildrenImmediate();
		m_items.Clear();
		
		GameObject building = SingletonBehaviour<BuildingController>.instance.CreateBuilding(buildingType, category);
		if (building != null) {
			building.transform.parent = m_modelContainer;
			building.transform.localPosition = Vector3.zero;
			building.transform.rotation = m_modelContainer.transform.parent.rotation;
		} else {
			Debug.LogWarning("Failed to instantiate building of type: " + buildingType + "/" + category);
		}

		if (category == BuildingCategory.LowPoly) {
			ItemLot[] itemLots = GetComponentsInChildren<ItemLot>();
			for (int i = 0; i < itemLots.Length; ++i) {
				itemLots[i].id = "L"+(i+1);
				m_items.Add(itemLots[i].id, itemLots[i]);
			}
		}
		
		// m_typeVisible is updated even when the prefab could not be created.
		m_typeVisible = buildingType;
		
		return building;
	}

	private GameObject CreateEmptyLot() {
		m_modelContainer.DestroyAllChildrenImmediate();

		GameObject building = SingletonBehaviour<BuildingController>.instance.CreateEmptyLot();
		if (building != null) {
			building.transform.parent = m_modelContainer;
			building.transform.localPosition = Vector3.zero;
			building.transform.rotation = m_modelContainer.transform.parent.rotation;
		}

		m_typeVisible = (BuildingType)(-1);
		m_items.Clear();

		return building;
	}
	
	void OnDrawGizmos() {
		// do not draw if running game
		if (Application.isPlaying) {
			return;
		}

		// Draws, in the lot's local space and only in the editor, a 24×16×16 box whose base sits
		// on the lot's origin.
		Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
		Gizmos.color = new Color(1,0,0,1);
		Gizmos.DrawWireCube(new Vector3(0, 8, 0), new Vector3(24, 16, 16));
		Gizmos.color = new Color(1,0,0,0.2f);
		Gizmos.DrawCube(new Vector3(0, 8, 0), new Vector3(24, 16, 16));
	}
}
