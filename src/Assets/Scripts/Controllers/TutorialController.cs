/*
 * Runs a step-by-step tutorial whose current stage is saved on the User singleton, so it resumes
 * across the City and Garage scenes. Awake reads the saved stage. While the tutorial is active in
 * the City, Awake locks every neighborhood, disables missions and the vehicle part dispatcher, and
 * installs the tutorial UI; in every other case it hides objects tagged "Tutorial". Start calls
 * ProgressTutorial, which starts the coroutine for the current stage. Most coroutines set up the
 * camera, highlight and arrow, then attach a tutorial component or redirect a button that later
 * calls a public Complete method. Each Complete method calls SetStage, which saves the next stage
 * and starts its coroutine at once, so stages chain within one scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Declaration order matters: Start compares stages as integers (Intro=0, CameraControls=1,
/// Construction=2 … Neighborhoods=6), so inserting or reordering members changes which saved stages
/// get the tutorial lot rebuilt.
/// </summary>
public enum TutorialStage
{
    Intro,

    //Basics Controls: Zooming and selecting buildings
    CameraControls,

    //Buildings: How to built a building
    Construction,
    Zooming,
    /// <summary>
    /// ProgressTutorial has no case for ExploringCity or CameraControls, so a saved stage with
    /// either value starts no coroutine and the tutorial stays there.
    /// </summary>
    ExploringCity,
    
    //Jobs: Start a job to earn work XP
    Jobs,

    //Unlocking City: Explore and unlock neighborhood with Studs
    Neighborhoods,
    
    //Missions: Start a mission with Mission Buildings to Unlock minifig upgrade
    MissionBuildings,
    MissionJobs,

    //Minifigs: Customize your minifig
    MinifigShowroom,
    ShowCustomMinifig,

    //Vehicles Part Collection: Collecting vehicle parts with minifig XP
    VehiclePartCollection,

    //Vehicles Unlocking: Unlocking new vehicles to reach new destinations
    VehicleShowroom,
    ShowVehicleUnlocked,
    
    /// <summary>
    /// Once saved as Completed, every later Awake removes the tutorial mission, and OnSkipTutorial
    /// restarts from Intro instead of skipping.
    /// </summary>
    Completed
}

/// <summary>
/// A scene-wide singleton that owns the tutorial flow; other tutorial components find it through
/// SingletonBehaviour&lt;TutorialController&gt;.instance and call its public Complete methods to
/// advance.
/// </summary>
public class TutorialController : SingletonBehaviour<TutorialController> {
    public const string TUT_GARAGE_SCENE_NAME = "Garage";
    public const string TUT_CITY_SCENE_NAME = "City";
    
    /// <summary>
    /// Neighborhood that holds the tutorial building lot; most stages look this neighborhood up and
    /// lock the lot's items.
    /// </summary>
    public const string TUT_NEIGHBORHOOD_ID = "NA01";
    
    /// <summary>
    /// The lot used for both the construction stage (School) and the mission-building stage
    /// (TvStudio).
    /// </summary>
    public const string TUT_BUILDINGLOT_ID = "NA01_1_TUT";
    public const BuildingType TUT_BUILDINGTYPE = BuildingType.School;
    
    /// <summary>
    /// Item lot id and item prefab placed on the tutorial lot: restored in Start and required by
    /// the mission-building stage.
    /// </summary>
    public const string TUT_ITEMLOT_ID = "L1";
    public const string TUT_ITEMNAME = "prefab_bicycle";
    
    public const JobType TUT_JOBTYPE = JobType.Police;
    public const string TUT_MINIGAME = "Chase_CityTutorial";
    
    /// <summary>
    /// Neighborhood the player buys in the Neighborhoods stage; it then hosts the tutorial mission.
    /// </summary>
    public const string TUT_UNLOCK_NEIGHBORHOOD_ID = "NC01";
    /// <summary>
    /// Locked with a count of 1 during part collection and unlocked when the tutorial is skipped.
    /// </summary>
    public const string TUT_UNLOCK_VEHICLE = "prefab_60042_policeCar";
    
    /// <summary>
    /// TutorialMission combines these values into a mission needing one Fire job and one TvStudio
    /// building, with the firefighter minifig as its reward.
    /// </summary>
    public const string TUT_MISSION_ID = "TutorialMission";
    public const JobType TUT_MISSION_JOB = JobType.Fire;
    public const BuildingType TUT_MISSION_BUILDING = BuildingType.TvStudio;
    public const string TUT_MISSION_REWARD = "firefighterA";
    public const string TUT_MISSION_MINIGAME = "Firefighter_CityTutorial";
    
    /// <summary>
    /// Instantiated by CreateBadge; the caller owns the returned object.
    /// </summary>
    public GameObject prefabBadge;
    /// <summary>
    /// Optional; when set, an instance is placed at the lot's model container and parented to the
    /// lot in the construction and mission-building stages.
    /// </summary>
    public GameObject prefabLotMask;

    /// <summary>
    /// Read-only mirrors of the constants for components that reach this class through its
    /// singleton instance.
    /// </summary>
    public string unlockVehicle { get { return TUT_UNLOCK_VEHICLE; } }
    public string buildingIDTutorial { get { return TUT_BUILDINGLOT_ID; } }
    public BuildingType buildingTutorial { get { return TUT_BUILDINGTYPE; } }
    public BuildingType buildingMissionTutorial { get { return TUT_MISSION_BUILDING; } }
    public string tutoMissionID { get { return TUT_MISSION_ID; } }

    public string neighboorhoodID { get { return TUT_UNLOCK_NEIGHBORHOOD_ID; } }

    /// <summary>
    /// Only Awake and SetStage write the backing field, so this always matches the value last saved
    /// to the User.
    /// </summary>
    public TutorialStage stage {
        get { return m_stage; }
    }

    private TutorialStage       m_stage;

    /// <summary>
    /// Only assigned in SetupCityForTutorial. The part-collection stage dispatches through this
    /// reference even though the component was disabled there.
    /// </summary>
    private VehiclePartDispatcher m_partDispatcher;
    /// <summary>
    /// Added to the UIRoot object in SetupCityForTutorial and passed to the ZoomTutorial component
    /// during the Zooming stage.
    /// </summary>
    private UICityTutorial      m_uiTutorial;
    /// <summary>
    /// Found in SetupCityForTutorial or lazily in SetArrow; HideArrow uses the cached value and
    /// does not look it up.
    /// </summary>
    private UITutorialArrow     m_tutorialArrow;
    private UITutorialAvatar    m_tutorialAvatar;

    /// <summary>
    /// OverlayBlocker on the main camera, created lazily by HighlightObject(s) and destroyed once
    /// the final stage completes.
    /// </summary>
    private OverlayBlocker      m_overlay;
    
    #region MonoBehaviour
    /// <summary>
    /// Listeners are registered at the end of this method, so a duplicate instance returned early
    /// by the self-destruct check never subscribes to messages.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        if(isSelfDestructing) {
            return;
        }

        // Must be read before the branches below, since both the scene setup and mission cleanup
        // depend on it.
        m_stage = SingletonBehaviour<User>.instance.GetTutorialStage();

        // ShowVehicleUnlocked is excluded on purpose: that stage runs in a City with normal
        // neighborhoods and missions enabled.
        if(Application.loadedLevelName == TUT_CITY_SCENE_NAME
            && m_stage != TutorialStage.ShowVehicleUnlocked
            && m_stage != TutorialStage.Completed)
        {
            // Re-locks the reward vehicle when the game restarts mid-collection, so the part can
            // be collected again.
            if(m_stage == TutorialStage.VehiclePartCollection) {
                SingletonBehaviour<VehiclePartController>.instance.LockVehicle(TUT_UNLOCK_VEHICLE, 1);
            }

            SetupCityForTutorial();
        }
        else {
            // Garage, finished tutorial, or last stage: hide tutorial-only scene objects and give
            // mission control back.
            GameObject[] tutoObjects = GameObject.FindGameObjectsWithTag("Tutorial");
            for(int i = 0; i < tutoObjects.Length; ++i) {
                tutoObjects[i].SetActive(false);
            }
            SingletonBehaviour<MissionController>.instance.enabled = true;
        }

        // Every load after completion removes the tutorial mission, so it cannot linger in the
        // mission list.
        if( m_stage == TutorialStage.Completed ) {
            RemoveTutorialMission();
        }

        // Removed again in OnDestroy; "CreateMissionMenu" attaches the mission menu tutorial, and
        // "SkipTutorial" either finishes the tutorial or restarts it.
        Messenger<string>.AddListener("CreateMissionMenu", OnCreateMissionMenu);
        Messenger.AddListener("SkipTutorial", OnSkipTutorial);
    }

    /// <summary>
    /// Removing the onPurge handler is harmless when it was never added, because removing an absent
    /// delegate leaves the event unchanged in C#.
    /// </summary>
    protected override void OnDestroy() {
        Messenger<string>.RemoveListener("CreateMissionMenu", OnCreateMissionMenu);
        Messenger.RemoveListener("SkipTutorial", OnSkipTutorial);
        User.onPurge -= HandleUserPurge;
        base.OnDestroy();
    }

    /// <summary>
    /// Runs after every Awake in the scene, so the neighborhoods, menus and billboards searched for
    /// here already exist.
    /// </summary>
    protected void Start() {
        if(Application.loadedLevelName == TUT_CITY_SCENE_NAME && m_stage != TutorialStage.Completed && m_stage != TutorialStage.ShowVehicleUnlocked) {
            // Hides every mission progress marker; the mission stages later find and recolor the
            // tutorial one.
            ShowMissionProgressOnClick[] mission = FindObjectsOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick[];
            foreach(ShowMissionProgressOnClick m in mission) {
                m.gameObject.SetActive(false);
            }

            // Reverses part of SetupCityForTutorial for neighborhoods the player already owns.
            UnlockNeighborhoods();

            // Turns off billboard colliders so taps during the tutorial cannot open them.
            MovieBillboard[] movies = FindObjectsOfType(typeof(MovieBillboard)) as MovieBillboard[];
            if(movies != null) {
                for(int i = 0; i < movies.Length; i++) {
                    if(movies[i] != null) {
                        BoxCollider collider = movies[i].GetComponent<BoxCollider>();
                        if(collider != null) {
                            collider.enabled = false;
                        }
                    }
                }
            }

            //if between the construction and the neighborhoods tutorial
            if((int)m_stage > (int)TutorialStage.CameraControls && (int)m_stage < (int)TutorialStage.Neighborhoods) {
                // For saved stages 2–5 (Construction, Zooming, ExploringCity, Jobs), the lot is
                // rebuilt as a School with the bicycle item and saved. Construction passes this
                // check too, but its coroutine clears the lot again straight after.
                SingletonBehaviour<User>.instance.SetBuildingType(TUT_BUILDINGLOT_ID, BuildingType.School);
                SingletonBehaviour<ItemController>.instance.AddItemToLot(TUT_BUILDINGLOT_ID, new BuildingItem(TUT_ITEMLOT_ID, TUT_ITEMNAME));
                SingletonBehaviour<User>.instance.Save();
            }
        }

        //If tutorial is on the vehicle showroom step and is launch in the City, go to the garage
        if(Application.loadedLevelName == TUT_CITY_SCENE_NAME
           && m_stage == TutorialStage.VehicleShowroom) {
            // ProgressTutorial below still runs in this scene; BeginVehicleShowroomTutorial only
            // proceeds when the loaded level is Garage.
            SingletonBehaviour<SceneManager>.instance.LoadLevel(TUT_GARAGE_SCENE_NAME);
        }

        // Runs in every scene and at every stage; most stage coroutines check the scene name
        // themselves and exit when it does not match.
        ProgressTutorial();
    }
    
    #endregion

    #region Callbacks
    /// <summary>
    /// Subscribed only from SetupCityForTutorial; destroying the object also triggers OnDestroy,
    /// which removes all listeners.
    /// </summary>
    private void HandleUserPurge(UserData data) {
        //clear tutorial if the user is destroyed, the tutorial is unusable otherwise
        Destroy(gameObject);
    }
    #endregion

    #region Tutorial utils
    /// <summary>
    /// Spawns the badge at the world origin with no parent; the caller positions and destroys it.
    /// </summary>
    public GameObject CreateBadge() {
        return Instantiate(prefabBadge, Vector3.zero, Quaternion.identity) as GameObject;
    }
    
    /// <summary>
    /// Stops the string-started delayed show first, so an arrow that is still waiting cannot appear
    /// after being hidden.
    /// </summary>
    public void HideArrow() {
        if(m_tutorialAvatar == null) {
            m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
        }

        if(m_tutorialAvatar) {
            m_tutorialAvatar.SetPose(AvatarPose.None);
        }

        // StopCoroutine with a name only stops coroutines that were started with the same string,
        // which is why SetArrow uses the string form.
        StopCoroutine("ShowArrowAfterSeconds");
        m_tutorialArrow.SetHidden(true);
    }
    
    /// <summary>
    /// Sets the arrow target and shows it after 0.16 s. Calling it again with the same target does
    /// nothing, so the offset and worldSpace of that call are ignored.
    /// </summary>
    public void SetArrow(Transform target, Vector3 offset, bool worldSpace = false) {  
        if(m_tutorialArrow == null) {
            m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
        }

        //already on the his position, skip
        if(m_tutorialArrow.target == target) {
            return;
        }

        // Cancels any pending show for a previous target before switching to the new one.
        StopCoroutine("ShowArrowAfterSeconds");

        m_tutorialArrow.target = target;
        m_tutorialArrow.targetIsInWorldSpace = worldSpace;
        m_tutorialArrow.offset = offset;
        StartCoroutine("ShowArrowAfterSeconds", 0.16f);
    }

    /// <summary>
    /// After the delay, puts the avatar in the Hey pose and unhides the arrow; HideArrow reverses
    /// both.
    /// </summary>
    private IEnumerator ShowArrowAfterSeconds(float delay)
    {   
        yield return new WaitForSeconds(delay);

        if(m_tutorialAvatar == null) {
            m_tutorialAvatar = FindObjectOfType(typeof(UITutorialAvatar)) as UITutorialAvatar;
        }

        if(m_tutorialAvatar) {
            m_tutorialAvatar.SetPose(AvatarPose.Hey);
        }

        m_tutorialArrow.SetHidden(false);
    }
    #endregion

    #region Tutorial flow
    /// <summary>
    /// Saves the stage before calling ProgressTutorial, so quitting during the next stage resumes
    /// at that stage on relaunch.
    /// </summary>
    private void SetStage(TutorialStage stage) {
        m_stage = stage;
        SingletonBehaviour<User>.instance.SetTutorialStage(m_stage);
        SingletonBehaviour<User>.instance.Save();
        ProgressTutorial();
    }
    
    /// <summary>
    /// Starts the coroutine for m_stage without stopping any coroutine already running; Intro falls
    /// through to the construction stage, and Completed starts nothing.
    /// </summary>
    private void ProgressTutorial() {
        switch(m_stage) {
            case TutorialStage.Intro:
            case TutorialStage.Construction: 
                StartCoroutine(BeginConstructionTutorial());
                break;
            case TutorialStage.Zooming:
                StartCoroutine(BeginZoomTutorial());
                break;
            case TutorialStage.Jobs:
                StartCoroutine(BeginJobsTutorial());
                break;
            case TutorialStage.Neighborhoods:
                StartCoroutine(BeginNeighborhoodsTutorial());
                break;
            case TutorialStage.MissionBuildings:
                StartCoroutine(BeginMissionBuildingsTutorial());
                break;
            case TutorialStage.MissionJobs:
                StartCoroutine(BeginMissionJobsTutorial());
                break;
            case TutorialStage.MinifigShowroom:
                StartCoroutine(BeginMinifigShowroomTutorial());
                break;
            case TutorialStage.ShowCustomMinifig:
                StartCoroutine(BeginShowMinifigTutorial());
                break;
            case TutorialStage.VehiclePartCollection:
                StartCoroutine(BeginVehiclePartCollectionTutorial());
                break;
            case TutorialStage.VehicleShowroom:
                StartCoroutine(BeginVehicleShowroomTutorial());
                break;
            case TutorialStage.ShowVehicleUnlocked:
                StartCoroutine(BeginShowVehicleUnlockedTutorial());
                break;
            case TutorialStage.Completed:
                break;
        }
    }
    /// <summary>
    /// Locks the whole city into tutorial mode; each stage then reopens only what it needs, through
    /// Neighborhood.Unlock.
    /// </summary>
    private void SetupCityForTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            return;
        }

        //lock other neighborhoods
        Neighborhood[] neighborhoods = Neighborhood.GetAll();
        // For every neighborhood: disables the component, shows the lock visuals, sends
        // SetupBuildings(false) to its buildings and environment, and hides the active root.
        foreach(Neighborhood neighborhood in neighborhoods) {
            neighborhood.enabled = false;

            if(neighborhood.lockRoot) {
                neighborhood.lockRoot.SetActive(true);
            }

            if(neighborhood.buildings) {
                neighborhood.buildings.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
            }

            if(neighborhood.environement) {
                neighborhood.environement.BroadcastMessage("SetupBuildings", false, SendMessageOptions.DontRequireReceiver);
            }

            neighborhood.activeRoot.SetActive(false);
        }

        //lock missions
        SingletonBehaviour<MissionController>.instance.enabled = false;
        
        m_partDispatcher = FindObjectOfType(typeof(VehiclePartDispatcher)) as VehiclePartDispatcher;
        if(m_partDispatcher) {
            m_partDispatcher.enabled = false;
        }

        m_tutorialArrow = FindObjectOfType(typeof(UITutorialArrow)) as UITutorialArrow;
        // Expects an object tagged "UIRoot" in the City scene.
        m_uiTutorial = GameObject.FindWithTag("UIRoot").AddComponent<UICityTutorial>();

        // Passing null creates the overlay with nothing highlighted.
        HighlightObject(null);

        User.onPurge += HandleUserPurge;
    }

    /// <summary>
    /// If the tutorial is already finished, this resets it to Intro; otherwise it jumps to
    /// Completed. In both cases coroutines are stopped, the tutorial mission is removed, and the
    /// City is reloaded.
    /// </summary>
    private void OnSkipTutorial() {
        if(m_stage == TutorialStage.Completed) {
            //Tutorial if finished finished, the player launch the tutorial from the user panel, reset it.
            StopAllCoroutines();
            RemoveTutorialMission();
            // SetStage also starts the construction coroutine in the current scene before the
            // reload below.
            SetStage(TutorialStage.Intro);
            SingletonBehaviour<SceneManager>.instance.LoadLevel(TUT_CITY_SCENE_NAME);
        }
        else {
            StopAllCoroutines();
            RemoveTutorialMission();
            // Releases the vehicle locked during part collection and clears the reward minifig's
            // unlocked flag, since the mission that grants it was removed above.
            SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(TUT_UNLOCK_VEHICLE, 1);
            SingletonBehaviour<User>.instance.SetMinifigUnlocked(TUT_MISSION_REWARD, false);
            // Completed has no case in ProgressTutorial, so no stage coroutine starts; the
            // reloaded City then takes the non-tutorial path in Awake.
            SetStage(TutorialStage.Completed);
            SingletonBehaviour<SceneManager>.instance.LoadLevel(TUT_CITY_SCENE_NAME);

            // Logs the same analytics event as the normal finish in
            // CompleteShowVehicleUnlockedTutorial.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["category"] = "Tutorial";
            parameters["action"] = "Completed";
            SingletonBehaviour<AnalyticsManager>.instance.LogEvent(parameters);
        }

    }

    /// <summary>
    /// Hides the purchase UI of every neighborhood, and shows already-unlocked ones in their
    /// unlocked state immediately rather than with an unlock transition.
    /// </summary>
    private void UnlockNeighborhoods() {
        Neighborhood[] neighborhoods = Neighborhood.GetAll();
        foreach(Neighborhood neighborhood in neighborhoods) {
            neighborhood.SetUIEnabled(false);

            //if unlocked display it's visual unlocked (no transition)
            if(neighborhood.unlocked) {
                neighborhood.Unlock(Neighborhood.UnlockType.Visual);
            }
        }
    }
    #endregion

    #region Construction
    /// <summary>
    /// Rebuilds the construction stage from scratch. It masks the lot, attaches
    /// BuildingLotTutorial, clears the lot, funds the purchase, then focuses the camera and points
    /// the arrow at the lot.
    /// </summary>
    IEnumerator BeginConstructionTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        
        // Without a lot the mask, the lot setup and the arrow are all skipped; only the menu
        // paging buttons are locked below.
        if(null != prefabLotMask && lot != null) {
            GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
            lotMask.transform.parent = lot.transform;
        }

        yield return 0;

        if(lot != null) {
            // The lot now accepts only a School. completeFunction is the name of the method to
            // call when building finishes, so renaming CompleteConstructionTutorial breaks the
            // link.
            BuildingLotTutorial lotTuto = lot.gameObject.AddComponent<BuildingLotTutorial>();
            lotTuto.itemLotId = string.Empty;
            lotTuto.requiredBuildingType = TUT_BUILDINGTYPE;
            lotTuto.completeFunction = "CompleteConstructionTutorial";
            lot.enabled = true;

            lot.SendMessage("CreateEmptyLot", SendMessageOptions.DontRequireReceiver);
            
            yield return 0;

            UIBuildingMenu.GetButton(TUT_BUILDINGTYPE).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();
            UIBuildingMenu.SetConfirmButtonEnabled(false);

            // Building type -1 and no items turn the lot back into an empty lot, so replaying the
            // tutorial can build it again.
            SingletonBehaviour<User>.instance.SetBuildingType(TUT_BUILDINGLOT_ID, (BuildingType)(-1));
            SingletonBehaviour<ItemController>.instance.RemoveAllItemsFromLot(TUT_BUILDINGLOT_ID);
            // Grants the full price, not the shortfall: with a price of 100 and a balance of 40,
            // the player ends with 140.
            if(!SingletonBehaviour<User>.instance.HasStuds(SingletonBehaviour<BuildingController>.instance.GetPrice(TUT_BUILDINGTYPE))) {
                SingletonBehaviour<User>.instance.AddStuds(SingletonBehaviour<BuildingController>.instance.GetPrice(TUT_BUILDINGTYPE));
            }
            SingletonBehaviour<User>.instance.Save();

            // Focuses on the lot and turns off camera input so the player cannot move away from
            // it.
            Camera.main.SendMessage("Focus", lot.transform);
            Camera.main.BroadcastMessage("SetInputEnabled", false);

            yield return 0;

            // Shows only the School button and disables both close and confirm buttons, so the
            // player can only pick the required building.
            UIBuildingMenu.SetSolo(TUT_BUILDINGTYPE);
            UIBuildingMenu.SetCloseButtonEnabled(false);
            UIBuildingMenu.SetConfirmButtonEnabled(false);
            HighlightObject(lot.gameObject);
            // With SetArrow's own delay, the arrow appears about 1.16 s after the highlight.
            yield return new WaitForSeconds(1.0f);
            SetArrow(lot.transform, new Vector3(0, 60, 0), true);
        }

        //Lock the button to the correct building
        UIBuildingMenu buildingMemu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
        if(buildingMemu) {
            Transform buttonRight = buildingMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
            Transform buttonLeft = buildingMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
            if(buttonRight) {
                buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
            if(buttonLeft) {
                buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }

        UIItemMenu itemMemu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
        if(itemMemu) {
            Transform buttonRight2 = itemMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
            Transform buttonLeft2 = itemMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
            if(buttonRight2) {
                buttonRight2.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonRight2.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
            if(buttonLeft2) {
                buttonLeft2.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonLeft2.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Invoked by name from BuildingLotTutorial when the School is built.
    /// </summary>
    public void CompleteConstructionTutorial() {
        SetStage(TutorialStage.Zooming);
    }
    #endregion

    #region Zoom
    /// <summary>
    /// Locks the finished lot, disabling its collider and locking its items, and attaches
    /// ZoomTutorial to the camera. That component advances through CompleteZoomTutorial.
    /// </summary>
    IEnumerator BeginZoomTutorial() {
        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        // Disabling the collider and locking the items keeps the built lot from being reopened
        // during later stages; every later stage repeats this.
        lot.collider.enabled = false;
        lot.LockItems();

        yield return 0;

        Camera.main.SendMessage("Focus", lot.transform);
        Camera.main.BroadcastMessage("SetInputEnabled", false);

        // Depends on m_uiTutorial, which is only set when SetupCityForTutorial ran in this City.
        ZoomTutorial zoomTutorial = Camera.main.gameObject.AddComponent<ZoomTutorial>();
        zoomTutorial.SetUI(m_uiTutorial);

        yield return 0;

        // Resets the zoom one frame after the component is added.
        Camera.main.SendMessage("SetZoom", 0.0f);
    }

    /// <summary>
    /// Turns off the tutorial zoom UI before advancing, because the next stage starts at once
    /// inside SetStage.
    /// </summary>
    public void CompleteZoomTutorial() {
        m_uiTutorial.SetZoomingEnabled(false);
        SetStage(TutorialStage.Jobs);
    }

    #endregion

    #region Jobs
    /// <summary>
    /// Opens jobs in the tutorial neighborhood and forces a Police job. Tapping the job loads the
    /// chase tutorial minigame in place of the normal minigame launch.
    /// </summary>
    IEnumerator BeginJobsTutorial() {
        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        neighborhood.Unlock(Neighborhood.UnlockType.Jobs);

        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();
        
        JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
        //for the jobs tutorial, we force the dispatch of a Police js on the lot defined for the tutorial
        if(!dispatcher.Dispatch(JobType.Police, null)) {
            Debug.LogError("Error trying to dispatch '" + JobType.Police.ToString() + "' minigame for tutorial, Skipping 'Jobs' Tutorial");
            CompleteJobsTutorial();
            yield break;
        }

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        Camera.main.BroadcastMessage("SetZoom", 0.0f);
        yield return new WaitForSeconds(1.0f);

        // Adds the level loader before destroying the launcher, so the job marker swaps its tap
        // behavior to load TUT_MINIGAME.
        LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();
        LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
        loadOnClick.levelName = TUT_MINIGAME;
        Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
        Destroy(launchOnClick);
        // Camera input was turned off above; only the UICameraEnableDisable child gets input back,
        // so the marker can be tapped.
        Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);

        SetArrow(loadOnClick.transform, new Vector3(0, 70, 0), true);

        yield return 0;
    }

    //Call by tutorial stage 'Jobs'
    public void CompleteJobsTutorial() {
        // Also reached directly when the Police dispatch fails.
        SetStage(TutorialStage.Neighborhoods);
    }
    #endregion

    #region Neighborhood
    /// <summary>
    /// Opens the purchase UI of the second neighborhood, funds its price, and points the unlock
    /// button at CompleteNeighborhoodsTutorial.
    /// </summary>
    IEnumerator BeginNeighborhoodsTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
        unlockNeighborhood.SetUIEnabled(true);

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        yield return new WaitForSeconds(1.0f);

        UINeighborhood uiNeighborhood = unlockNeighborhood.GetComponentInChildren<UINeighborhood>();

        Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
        Camera.main.SendMessage("Focus", uiNeighborhood.transform);
        // The button now calls this object by method name, which lets
        // CompleteNeighborhoodsTutorial stay private.
        uiNeighborhood.unlockButton.target = gameObject;
        uiNeighborhood.unlockButton.functionName = "CompleteNeighborhoodsTutorial";

        // Same top-up rule as construction: the full neighborhood price is added only when the
        // balance is below it.
        if(!SingletonBehaviour<User>.instance.HasStuds(SingletonBehaviour<NeighborhoodController>.instance.GetPrice(TUT_UNLOCK_NEIGHBORHOOD_ID))) {
            SingletonBehaviour<User>.instance.AddStuds(SingletonBehaviour<NeighborhoodController>.instance.GetPrice(TUT_UNLOCK_NEIGHBORHOOD_ID));
        }
        SingletonBehaviour<User>.instance.Save();
        SetArrow(uiNeighborhood.transform, new Vector3(0, 70, 0), true);

        yield return 0;
    }


    //Called by the neighborhood unlock button
    private void CompleteNeighborhoodsTutorial() {
        // Buys the neighborhood, shows it unlocked, plays the purchase sound, saves, then
        // advances; the purchase goes through the normal NeighborhoodController.
        HideArrow();
        Neighborhood neighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);

        SingletonBehaviour<NeighborhoodController>.instance.PurchaseNeighborhood(TUT_UNLOCK_NEIGHBORHOOD_ID);
        neighborhood.Unlock(Neighborhood.UnlockType.Visual);
        Messenger<CityAudio.Audio, string>.Broadcast("Audio", CityAudio.Audio.PurchaseNeighborhood, TUT_UNLOCK_NEIGHBORHOOD_ID, MessengerMode.DONT_REQUIRE_LISTENER);

        SingletonBehaviour<User>.instance.Save();

        SetStage(TutorialStage.MissionBuildings);
    }
    
    #endregion

    #region Missions
    /// <summary>
    /// Adds and dispatches the tutorial mission in the purchased neighborhood and points at its
    /// marker. Opening that marker's menu raises "CreateMissionMenu", which continues the stage.
    /// </summary>
    IEnumerator BeginMissionBuildingsTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
        unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);

        // Each call creates a new MissionData and adds it again; the mission-jobs stage and the
        // showroom stage also call this.
        TutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        yield return new WaitForSeconds(1.0f);

        Camera.main.SendMessage("Focus", unlockNeighborhood.transform);
        Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
        
        ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
        // Whitens the marker that Start hid or greyed, and the arrow then points at it.
        uiMission.BroadcastMessage("SetColor", Color.white);

        SetArrow(uiMission.transform, new Vector3(0, 35, 0), true);
    }

    /// <summary>
    /// Invoked by name through MissionTutorial's exit function. It greys the marker and sets the
    /// lot up for the TvStudio and bicycle purchase the mission needs.
    /// </summary>
    IEnumerator ContinueMissionBuildingsTutorial_1() {
        HideArrow();

        ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
        if(uiMission) {
            uiMission.BroadcastMessage("SetColor", Color.gray);
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        if(null != prefabLotMask) {
            GameObject lotMask = Instantiate(prefabLotMask, lot.modelContainer.position, lot.modelContainer.rotation) as GameObject;
            lotMask.transform.parent = lot.transform;
        }

        // Unlike construction, the lot must also receive item L1 with the bicycle prefab before
        // CompleteMissionsBuildingTutorial is called by name.
        BuildingLotTutorial lotTutorial = lot.gameObject.AddComponent<BuildingLotTutorial>();
        lotTutorial.requiredBuildingType = TUT_MISSION_BUILDING;
        lotTutorial.itemLotId = TUT_ITEMLOT_ID;
        lotTutorial.itemName = TUT_ITEMNAME;
        lotTutorial.completeFunction = "CompleteMissionsBuildingTutorial";

        UIBuildingMenu.SetSolo(TUT_MISSION_BUILDING);
        UIBuildingMenu.SetCloseButtonEnabled(false);
        UIBuildingMenu.SetConfirmButtonEnabled(false);
        UIBuildingMenu.GetButton(TUT_MISSION_BUILDING).gameObject.AddComponent<UIBuildingConstructButtonTutorial>();

        yield return 0;

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        yield return new WaitForSeconds(1.0f);

        // The collider is only turned on after the delay, once the camera has focused, so the lot
        // can be tapped at that point.
        lot.collider.enabled = true;
        HighlightObject(lot.gameObject);
        Camera.main.SendMessage("Focus", lot.transform);

        // Funds building plus item: a 200 building and a 50 item need 250, and 250 is granted in
        // full when the balance is below it.
        int requiredStud = SingletonBehaviour<BuildingController>.instance.GetPrice(TUT_MISSION_BUILDING);
        requiredStud += SingletonBehaviour<ItemController>.instance.GetItemPrice(TUT_ITEMNAME);
        if(!SingletonBehaviour<User>.instance.HasStuds(requiredStud)) {
            SingletonBehaviour<User>.instance.AddStuds(requiredStud);
        }

        SetArrow(lot.transform, new Vector3(0, 60, 0), true);

        //Lock the button to the correct building
        UIBuildingMenu buildingMemu = FindObjectOfType(typeof(UIBuildingMenu)) as UIBuildingMenu;
        if(buildingMemu) {
            Transform buttonRight = buildingMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
            Transform buttonLeft = buildingMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
            if(buttonRight) {
                buttonRight.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonRight.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
            if(buttonLeft) {
                buttonLeft.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonLeft.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }

        UIItemMenu itemMemu = FindObjectOfType(typeof(UIItemMenu)) as UIItemMenu;
        if(itemMemu) {
            Transform buttonRight2 = itemMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
            Transform buttonLeft2 = itemMemu.transform.Find("Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");
            if(buttonRight2) {
                buttonRight2.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonRight2.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
            if(buttonLeft2) {
                buttonLeft2.gameObject.GetComponent<BoxCollider>().enabled = false;
                buttonLeft2.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Sends OnFocused to the lot with this object as argument before advancing to MissionJobs.
    /// </summary>
    public void CompleteMissionsBuildingTutorial() {
        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
        lot.SendMessage("OnFocused", gameObject);
        SetStage(TutorialStage.MissionJobs);
    }

    /// <summary>
    /// Same setup as BeginMissionBuildingsTutorial: the mission is added and dispatched again and
    /// the marker is pointed out. The menu that opens next continues with
    /// ContinueMissionJobsTutorial_1.
    /// </summary>
    IEnumerator BeginMissionJobsTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        HideArrow();

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
        unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual);

        TutorialMission(TUT_UNLOCK_NEIGHBORHOOD_ID);

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        yield return new WaitForSeconds(1.0f);

        Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
        Camera.main.SendMessage("Focus", unlockNeighborhood.transform);

        ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
        uiMission.BroadcastMessage("SetColor", Color.white);

        SetArrow(uiMission.transform, new Vector3(0, 35, 0), true);
    }

    /// <summary>
    /// Forces a Fire job on the tutorial neighborhood and replaces its launcher with the
    /// firefighter tutorial minigame. When dispatch fails, the stage is skipped to the minifig
    /// showroom.
    /// </summary>
    IEnumerator ContinueMissionJobsTutorial_1() {
        HideArrow();

        ShowMissionProgressOnClick uiMission = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
        if(uiMission) {
            uiMission.BroadcastMessage("SetColor", Color.gray);
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);

        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
        
        neighborhood.Unlock(Neighborhood.UnlockType.Jobs);
        if(!dispatcher.Dispatch(JobType.Fire, null)) {
            Debug.LogError("Error trying to dispatch '" + JobType.Fire.ToString() + "' minigame for tutorial, Skipping 'MissionJobs' Tutorial");
            CompleteMissionJobsTutorial();
            yield break;
        }

        //disable interaction with uiminigamelaunch since we don't want players skipping the tutorial
        ShowMissionProgressOnClick showProgress = FindObjectOfType(typeof(ShowMissionProgressOnClick)) as ShowMissionProgressOnClick;
        // Uses the first marker found; no null check here, unlike the grey-out above.
        showProgress.collider.enabled = false;

        yield return 0;

        Camera.main.BroadcastMessage("SetInputEnabled", false);
        yield return new WaitForSeconds(1.0f);

        // Same launcher swap as the Jobs stage, loading the mission minigame scene instead.
        LaunchMinigameOnClick launchOnClick = dispatcher.GetComponentInChildren<LaunchMinigameOnClick>();
        LoadLevelOnClick loadOnClick = launchOnClick.gameObject.AddComponent<LoadLevelOnClick>();
        loadOnClick.levelName = TUT_MISSION_MINIGAME;

        Camera.main.SendMessage("Focus", loadOnClick.transform.parent);
        Destroy(launchOnClick);
        Camera.main.GetComponentInChildren<UICameraEnableDisable>().SendMessage("SetInputEnabled", true);
        SetArrow(loadOnClick.transform, new Vector3(0, 70, 0), true);
    }

    //Call by tutorial stage 'MissionJobs'
    public void CompleteMissionJobsTutorial() {
        // Also reached directly when the Fire dispatch fails.
        SetStage(TutorialStage.MinifigShowroom);
    }
    #endregion

    #region Showroom
    /// <summary>
    /// Makes sure a completed tutorial mission exists, force-completing a new one when none is
    /// found, and then clears its rewarded flag.
    /// </summary>
    IEnumerator BeginMinifigShowroomTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        //Check if the mission 'TutorialMission' is completed
        MissionData mission = SingletonBehaviour<MissionController>.instance.GetCompletedMission(TUT_MISSION_ID);
        if(mission == null) {
            //Otherwise force a tutorial mission and complete it
            TutorialMission(TUT_MISSION_ID);
            // The default mission is fetched after TutorialMission adds one; when none is
            // returned, the reward step below is skipped.
            mission = SingletonBehaviour<MissionController>.instance.GetDefaultMission(TUT_MISSION_ID);
            if(mission != null) {
                SingletonBehaviour<MissionController>.instance.CompleteMission(mission);
            }
        }
        
        //reward the minifig
        if(mission != null && mission.rewarded) {
            mission.rewarded = false;   //prevent spamming the refund, because same mission is used for new players
            if(SingletonBehaviour<User>.instance.GetMinifigUnlocked(mission.minifig)) {
                SingletonBehaviour<User>.instance.SetMinifigUnlocked(mission.minifig, false); //it's receiving a reward, no refund
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Sets rewarded back to true, undoing the false set in BeginMinifigShowroomTutorial, then
    /// advances.
    /// </summary>
    public void CompleteMinifigShowroomTutorial() {
        //the player has seen the minifig showroom, remove the pending reward
        MissionData mission = SingletonBehaviour<MissionController>.instance.GetCompletedMission(TUT_MISSION_ID);
        if(mission != null && !mission.rewarded) {
            mission.rewarded = true;
        }

        SetStage(TutorialStage.ShowCustomMinifig);
    }

    /// <summary>
    /// The AgentTutorial added to the tutorial neighborhood receives OnCustomMinifig; that
    /// component is expected to call CompleteShowMinifigTutorial.
    /// </summary>
    IEnumerator BeginShowMinifigTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
        if(agentTutorial)
            agentTutorial.SendMessage("OnCustomMinifig", SendMessageOptions.DontRequireReceiver);

        yield return 0;
    }

    public void CompleteShowMinifigTutorial() {
        SetStage(TutorialStage.VehiclePartCollection);
    }
    #endregion

    #region Collection
    /// <summary>
    /// Opens both neighborhoods for visuals and parts, then dispatches one Police part. The part
    /// gets a VehiclePartTutorial, is highlighted and focused, and is pointed out with the arrow.
    /// </summary>
    IEnumerator BeginVehiclePartCollectionTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        // UnlockType values are combined with |, so one call applies both the Visual and the Parts
        // unlocks.
        neighborhood.Unlock(Neighborhood.UnlockType.Visual | Neighborhood.UnlockType.Parts);

        BuildingLot lot = neighborhood.GetBuildingLot(TUT_BUILDINGLOT_ID);
        lot.enabled = true;
        lot.collider.enabled = false;
        lot.LockItems();

        //Activate the next neighborhood and lock the vehicle
        Neighborhood unlockNeighborhood = Neighborhood.GetById(TUT_UNLOCK_NEIGHBORHOOD_ID);
        unlockNeighborhood.Unlock(Neighborhood.UnlockType.Visual | Neighborhood.UnlockType.Parts);
        SingletonBehaviour<VehiclePartController>.instance.LockVehicle(SingletonBehaviour<TutorialController>.instance.unlockVehicle, 1);

        //Dispatch the part
        Debug.Log("Dispatch vehicle part");
        // Uses the dispatcher cached in SetupCityForTutorial.
        m_partDispatcher.Dispatch(VehicleType.Police);
        // Takes the first VehiclePart in the scene as the dispatched part.
        VehiclePart part = FindObjectOfType(typeof(VehiclePart)) as VehiclePart;
        VehiclePartTutorial partTuto = part.gameObject.AddComponent<VehiclePartTutorial>();

        //Focus the part
        HighlightObject(partTuto.gameObject);
        // Sent only to the camera object itself, not to its children; after the delay, only
        // ClickableInput is turned back on so the part can be tapped.
        Camera.main.SendMessage("SetInputEnabled", false);

        yield return new WaitForSeconds(1.0f);

        Camera.main.GetComponent<ClickableInput>().SetInputEnabled(true);
        Camera.main.SendMessage("Focus", partTuto.transform);

        //Shows the arrows
        SetArrow(partTuto.transform, new Vector3(0, 30, 0), true);
    }

    public void CompleteVehiclePartCollectionTutorial() {
        SetStage(TutorialStage.VehicleShowroom);
    }
    #endregion

    #region Vehicle select
    /// <summary>
    /// Only does work in the Garage; Start loads the Garage when this stage is reached in the City.
    /// VehicleShowroomTutorial is added to this object.
    /// </summary>
    IEnumerator BeginVehicleShowroomTutorial() {
        if(Application.loadedLevelName != TUT_GARAGE_SCENE_NAME) {
            yield break;
        }

        gameObject.AddComponent<VehicleShowroomTutorial>();
        yield return 0;
    }

    public void CompleteVehicleShowroomTutorial() {
        SetStage(TutorialStage.ShowVehicleUnlocked);
    }
    #endregion

    #region Show vehicle unlocked
    /// <summary>
    /// In the City Awake takes the non-tutorial path for this stage, so the city is open while
    /// AgentTutorial announces the vehicle.
    /// </summary>
    IEnumerator BeginShowVehicleUnlockedTutorial() {
        if(Application.loadedLevelName != TUT_CITY_SCENE_NAME) {
            yield break;
        }

        Neighborhood neighborhood = Neighborhood.GetById(TUT_NEIGHBORHOOD_ID);
        AgentTutorial agentTutorial = neighborhood.gameObject.AddComponent<AgentTutorial>();
        if(agentTutorial)
            agentTutorial.SendMessage("OnVehicleUnlocked", SendMessageOptions.DontRequireReceiver);

        yield return 0;
    }

    /// <summary>
    /// Destroys only the OverlayBlocker component, not the camera.
    /// </summary>
    public void CompleteShowVehicleUnlockedTutorial() {
        SetStage(TutorialStage.Completed);
        Destroy(m_overlay);

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["category"] = "Tutorial";
        parameters["action"] = "Completed";
        SingletonBehaviour<AnalyticsManager>.instance.LogEvent(parameters);
    }
    #endregion
    #region Helper

    /// <summary>
    /// The menu id is ignored; the menu is only searched for one frame later, once it exists.
    /// </summary>
    private void OnCreateMissionMenu(string id) {
        StartCoroutine(WaitAndAttachMissionTutorial());
    }

    private IEnumerator WaitAndAttachMissionTutorial() {
        yield return 0;

        // The component is added in every stage, but only the two mission stages configure and
        // start it.
        UIMission ui = FindObjectOfType(typeof(UIMission)) as UIMission;
        MissionTutorial missionTutorial = ui.gameObject.AddComponent<MissionTutorial>();

        if(m_stage == TutorialStage.MissionBuildings) {
            // Exit function names must match the Continue coroutine method names on this object.
            missionTutorial.SetExitFunction(gameObject, "ContinueMissionBuildingsTutorial_1");
            missionTutorial.StartMissionBuildingsTutorial();
        }
        else if(m_stage == TutorialStage.MissionJobs) {
            missionTutorial.SetExitFunction(gameObject, "ContinueMissionJobsTutorial_1");
            missionTutorial.StartMissionJobsTutorial();
        }
    }


    
    /// <summary>
    /// Builds the tutorial mission: one Fire minigame, one TvStudio building, and the firefighter
    /// minifig as reward. It dispatches the mission, or broadcasts "CreateMission" when dispatch
    /// fails. All shown callers use the default dispatch = true.
    /// </summary>
    private void TutorialMission(string neighborhoodId, bool dispatch = true) {
        //setup the tutorial mission
        MissionData mission = new MissionData();
        mission.id = TUT_MISSION_ID;
        mission.neighborhoodId = neighborhoodId;
        // Minigames are indexed through ToIndex() and buildings through the enum's integer value.
        mission.minigames[TUT_MISSION_JOB.ToIndex()] = 1;
        mission.buildings[(int)TUT_MISSION_BUILDING] = 1;
        mission.minifig = TUT_MISSION_REWARD;

        //make sure the reward is still locked
        if(SingletonBehaviour<User>.instance.GetMinifigUnlocked(TUT_MISSION_REWARD)) {
            SingletonBehaviour<User>.instance.SetMinifigUnlocked(TUT_MISSION_REWARD,false);
        }

        SingletonBehaviour<MissionController>.instance.AddMission(mission);

        // Building state for the neighborhood is only refreshed when the added mission is active.
        MissionData instance = SingletonBehaviour<MissionController>.instance.GetActiveMission(mission.id);
        if (instance != null) {
            SingletonBehaviour<MissionController>.instance.UpdateBuildingsForNeighborhood();
        }

        if (dispatch) {
            //force the dispatch of the tutorial mission
            if(SingletonBehaviour<MissionController>.instance.Dispatch(mission)) {
                Debug.Log("TUTORIAL MISSION DISPATCHED: nbh:" + neighborhoodId + ", id:" + TUT_MISSION_ID);
            }
            else {
                // Fallback so listeners still create the mission when the controller does not
                // dispatch it.
                Messenger<MissionData>.Broadcast("CreateMission", mission, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    private void RemoveTutorialMission() {
        SingletonBehaviour<MissionController>.instance.RemoveMission(TUT_MISSION_ID);
    }

    /// <summary>
    /// Shows the overlay with only obj left uncovered; passing null clears every highlight while
    /// keeping the overlay enabled.
    /// </summary>
    public void HighlightObject(GameObject obj) {
        if(null == m_overlay) {
            m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
        }

        m_overlay.enabled = true;
        m_overlay.Clear();

        if(null != obj) {
            m_overlay.AddObject(obj);
        }
    }

    /// <summary>
    /// Array form of HighlightObject; a null array clears all highlights.
    /// </summary>
    public void HighlightObjects(GameObject[] obj) {
        if(null == m_overlay) {
            m_overlay = Camera.main.gameObject.GetOrAddComponent<OverlayBlocker>();
        }

        m_overlay.enabled = true;
        m_overlay.Clear();

        if(null != obj) {
            foreach(GameObject o in obj) {
                m_overlay.AddObject(o);
            }
        }
    }

    #endregion
}
