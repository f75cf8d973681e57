/*
 * Keeps the player's progress in one UserData object for the whole session, reading it from
 * PlayerPrefs, an XML file or a JSON file according to format, merging it with the state string
 * LegoAPI delivers, and writing it back the same ways. Buildings, neighborhoods, minifigs and
 * promos are edited in runtime dictionaries; HandleWillSave flattens them into UserData's parallel
 * key and value lists before a save, and HandleDidLoad rebuilds them after a load, both only when
 * the matching event has a subscriber. The stud balance is split between m_data.studs and
 * LegoAPI's Currency, with TransactionManager told of changes.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature shared by onWillSave, onDidLoad and onPurge; each receives the UserData being saved,
/// just loaded or just reset.
/// </summary>
public delegate void UserDataDelegate(UserData data);


public class User : IndestructibleSingletonBehaviour <User> {
	public const string DEFAULT_ID = "user_default";
	/// <summary>
	/// Key for PlayerPrefs and base file name for Xml and Json saves; the userId setter turns null,
	/// empty or the text "null" into DEFAULT_ID.
	/// </summary>
	private string m_id = DEFAULT_ID;
	private string m_currentJobId;
	private string m_currentLevel;
	private int m_currentDifficulty;
	private JobType m_type;
	private UserData m_data = new UserData();
	/// <summary>
	/// Runtime copies of persisted maps; they only reach m_data when HandleWillSave runs, and
	/// HandleDidLoad replaces them wholesale.
	/// </summary>
	private Dictionary<string, BuildingType> m_buildings = new Dictionary<string, BuildingType>();
	private Dictionary<string, bool> m_neighborhoods = new Dictionary<string, bool>();
	private Dictionary<string, bool> m_minifigs = new Dictionary<string, bool>();
	private Dictionary<string, bool> m_promos = new Dictionary<string, bool>();
	private bool isAutoLoginShown = false;
	/// <summary>
	/// Kept in memory only, not in m_data; its y is ignored when LoadCityCameraPosition restores
	/// it.
	/// </summary>
	private Vector3 m_cityCameraPosition = new Vector3(-148,0,-94);
	private float m_cityCameraZoom;
	public bool mute = false;
	/// <summary>
	/// Chooses the back end for Save and Load; Awake forces Prefs on the web player platforms.
	/// </summary>
	public UserSaveFormat format = UserSaveFormat.Prefs;

	/// <summary>
	/// Raised by Save and FirstPlay before writing, so listeners can put their own fields into the
	/// object about to be stored.
	/// </summary>
	public static event UserDataDelegate onWillSave;
    public static event UserDataDelegate onDidLoad;
	public static event UserDataDelegate onPurge;
	public GarageLoad garage = new GarageLoad();
    public string lastMinifigUnlocked = string.Empty;
    public string lastVehicleUnlocked = string.Empty;

	public string userId{
		get{ return m_id; }
		set{ m_id = value;

			// Ensure ID is never empty or null
			if(string.IsNullOrEmpty(m_id) || m_id == "null") {	m_id = User.DEFAULT_ID;		}
		}
	}

    /// <summary>
    /// Merges server state first if LegoAPI already has it; the Load call that follows then returns
    /// at once when the user is also logged in, so local data cannot overwrite the merged result.
    /// </summary>
    protected override void Awake() 
	{
		base.Awake();

		if (isSelfDestructing) { return; }

        if (SingletonBehaviour<LegoAPI>.instance.isStateLoaded) {
            LoadUserState(SingletonBehaviour<LegoAPI>.instance.dataState);
        }

        if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
            format = UserSaveFormat.Prefs;
        }
        Load(User.DEFAULT_ID, User.DEFAULT_ID);
	}

	/// <summary>
	/// On every scene load, when someone listens, rebuilds the dictionaries from m_data's lists,
	/// which hold what the last load or HandleWillSave put there, then hands the data to listeners
	/// and asks for a fresh currency balance.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		if (isSelfDestructing) { return; }
		
		if (User.onDidLoad != null) {
            HandleDidLoad(m_data);
            User.onDidLoad(m_data);            

            // Request currency balance after user data is loaded
            SingletonBehaviour<LegoAPI>.instance.CurrencyBalance();
        }


    }


	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// Moves data stored under the key "user_dev" to DEFAULT_ID and deletes the old key; when the
	/// old key is absent nothing happens, so repeated calls are harmless. PlayerPrefs.Save is not
	/// called here.
	/// </summary>
	public static void UpdateUserKeyOniOS()
	{
		if(PlayerPrefs.HasKey("user_dev"))
		{
			string str = PlayerPrefs.GetString("user_dev");
			Debug.Log("Mobile User data is " + str);
			PlayerPrefs.SetString (User.DEFAULT_ID, str);
			PlayerPrefs.DeleteKey("user_dev");
		}
	}
	
	/// <summary>
	/// For Prefs the id itself is the key; otherwise the result is the Data folder under
	/// Application.dataPath plus id and the format's extension, so id "user_default" with Json
	/// gives Data/user_default followed by that extension.
	/// </summary>
	public static string GetPathForUserFile(string id, UserSaveFormat format) {
		if (format == UserSaveFormat.Prefs)  {
			return id;
		}
		else {
			return Path.Combine(Path.Combine(Application.dataPath, "Data"), id + format.GetExtentsion());
		}
	}
	
	/// <summary>
	/// Serializes m_data as it stands to an XML string for LegoAPI.SetState; it does not run
	/// HandleWillSave, so Save calls it only after the dictionaries have been flattened into
	/// m_data.
	/// </summary>
	public void SaveUserState() {

		XmlSerializer xs = new XmlSerializer(typeof(UserData));
		StringWriter sw = new StringWriter();
		XmlWriter xw = XmlWriter.Create(sw);
		xs.Serialize(xw, m_data);
		string x = sw.ToString();

		SingletonBehaviour<LegoAPI>.instance.SetState(x);
	}

	/// <summary>
	/// Builds a local baseline from PlayerPrefs (the DEFAULT_ID key on first play, else the m_id
	/// key, else an empty UserData) and, when the server xml is non-empty, replaces m_data with
	/// MergeUserData(local, server). With empty xml the baseline is dropped and m_data is kept. It
	/// then notifies listeners, marks the state loaded, runs FirstPlay if flagged, and settles
	/// studs.
	/// </summary>
	public void LoadUserState(string xml) {

		UserData all = null;

		if(SingletonBehaviour<LegoAPI>.instance.isFirstPlay && PlayerPrefs.HasKey(User.DEFAULT_ID)){
			all = Serializer.DeserializeStringToObject<UserData>(PlayerPrefs.GetString(User.DEFAULT_ID));
		}else if (PlayerPrefs.HasKey (m_id)) {
			all = Serializer.DeserializeStringToObject<UserData>(PlayerPrefs.GetString(m_id));		
		} else {
			all = new UserData();
		};


		if(!string.IsNullOrEmpty(xml)) {

			UserData data = Serializer.DeserializeStringToObject<UserData> (xml);

			m_data = MergeUserData (all , data);
		}


        
        if (User.onDidLoad != null) {
            HandleDidLoad(m_data);
            User.onDidLoad(m_data);
        }
		
		// From here on Load returns immediately for a logged-in user.
		SingletonBehaviour<LegoAPI>.instance.isStateLoaded = true;

		
		if (SingletonBehaviour<LegoAPI>.instance.isFirstPlay) {
			FirstPlay();
		}
		
		SingletonBehaviour<TransactionManager>.instance.SetUser(m_id);


		// Studs held locally are handed to TransactionManager as a deposit of the full local total
		// and then saved; with none, only the balance is requested.
		if (this.m_data.studs > 0) {
			SingletonBehaviour<TransactionManager>.instance.Deposit(this.m_data.studs);
			Save();
		}
		else {
			SingletonBehaviour<LegoAPI>.instance.CurrencyBalance();
		}
	}

	/// <summary>
	/// Writes a fresh UserData under DEFAULT_ID. Listeners fill it first, then HandleWillSave
	/// replaces any dictionary lists a listener wrote; without subscribers an empty UserData is
	/// stored. Clearing isFirstPlay limits this to one run per flag.
	/// </summary>
	public void FirstPlay() {

		UserData userData = new UserData();
		if (User.onWillSave != null) {
			User.onWillSave(userData);	// allow any listeners to update the userData object their own way
			HandleWillSave(userData);
		}
		
		PlayerPrefs.SetString (User.DEFAULT_ID, Serializer.SerializeObjectToString(userData));		
		PlayerPrefs.Save ();

		SingletonBehaviour<LegoAPI>.instance.isFirstPlay = false;
	}

	/// <summary>
	/// Order matters: listeners and HandleWillSave update m_data first, then a logged-in user's
	/// state and pending transactions go to the server, and the local copy is written last in every
	/// case.
	/// </summary>
	public void Save() {

		if (User.onWillSave != null) {
			User.onWillSave(m_data);	// allow any listeners to update the m_data object their own way
			HandleWillSave(m_data);
		}

		// Save user state only if logged in
		if (SingletonBehaviour<LegoAPI>.instance.isLogged) {
		   SaveUserState();
           SingletonBehaviour<TransactionManager>.instance.SendTransactionsToServer();	 
		} 

		switch (format) {
		case UserSaveFormat.Prefs:
			PlayerPrefs.SetString (m_id, Serializer.SerializeObjectToString(m_data));
			PlayerPrefs.Save ();
			break;
		case UserSaveFormat.Xml:
			// FileMode.Create truncates an existing file; the Data folder under
			// Application.dataPath must already exist.
			using(FileStream fs = new FileStream(GetPathForUserFile(m_id, UserSaveFormat.Xml), FileMode.Create))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(UserData));
				serializer.Serialize(fs,m_data);
			}
			break;
		case UserSaveFormat.Json:
			// Passing false for append overwrites the previous JSON file.
			using(StreamWriter file = new StreamWriter(GetPathForUserFile(m_id, UserSaveFormat.Json), false)) {   
				LitJson.JsonWriter writer = new LitJson.JsonWriter(file);
				writer.PrettyPrint = true;
				LitJson.JsonMapper.ToJson(m_data, writer);
			}
			break;
		}
	}
	
	/// <summary>
	/// Reads m_data from the store chosen by format under loadId, then adopts saveId as m_id, so
	/// data can be read from one key and later saved under another. A missing key or file keeps the
	/// current m_data.
	/// </summary>
	public void Load(string loadId = DEFAULT_ID, string saveId = DEFAULT_ID) {

		// Server state already merged for a logged-in user wins over local data.
		if (SingletonBehaviour<LegoAPI>.instance.isLogged && SingletonBehaviour<LegoAPI>.instance.isStateLoaded) {
			return;
		}
		
		if(string.IsNullOrEmpty(loadId)) {
			loadId = DEFAULT_ID;
		}
		
		if(string.IsNullOrEmpty(saveId)) {
			saveId = DEFAULT_ID;
		}
		
		string path = GetPathForUserFile(loadId, format);
		switch (format) {
		case UserSaveFormat.Prefs:

			string stringObject = PlayerPrefs.GetString (loadId, string.Empty);          
			if (!string.IsNullOrEmpty (stringObject)) {
				m_data = Serializer.DeserializeStringToObject<UserData> (stringObject);
			}              
                               
			break;
		case UserSaveFormat.Xml:
			if(File.Exists(path)) {
				using(FileStream fs = new FileStream(path, FileMode.Open))
				{
					XmlSerializer deserializer = new XmlSerializer(typeof(UserData));
					m_data = deserializer.Deserialize(fs) as UserData;
				}
			}
			break;
		case UserSaveFormat.Json:
			if(File.Exists(path)) {
				using(StreamReader reader = new StreamReader(path)) {
					 m_data = LitJson.JsonMapper.ToObject<UserData>(reader);
				}              
			}
			break;
		}
		
		// The XML branch's as-cast can yield null, which is replaced by an empty UserData.
		if(m_data == null) {
			m_data = new UserData();
		}
		else {
			// Resizes wins to the JobType count, keeping stored entries and padding with 0: with 3
			// stored and 5 job types, [a,b,c] becomes [a,b,c,0,0]; entries beyond the count are
			// dropped.
			if(m_data.wins.Length != Enum.GetValues(typeof(JobType)).Length)
			{
				int[] values = new int[Enum.GetValues(typeof(JobType)).Length];
				for(int i = 0; i<values.Length; i++)
				{
					if(i < m_data.wins.Length){ 
						values[i] = m_data.wins[i]; 
					}       	
					else{ 
						values[i] = 0;              
					}
				}
				m_data.wins = new int[Enum.GetValues(typeof(JobType)).Length];
				for(int i = 0; i<values.Length; i++){ 
					m_data.wins[i] = values[i];              
				}
			}

			// Same resize for minigameTutorial, padding with false.
			if(m_data.minigameTutorial.Length != Enum.GetValues(typeof(JobType)).Length)
			{
				bool[] values = new bool[Enum.GetValues(typeof(JobType)).Length];
				for(int i = 0; i<values.Length; i++)
				{
					if(i < m_data.minigameTutorial.Length){ 
						values[i] = m_data.minigameTutorial[i]; 
					}       	
					else{ 
						values[i] = false;              
					}
				}
				m_data.minigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
				for(int i = 0; i<values.Length; i++){ 
					m_data.minigameTutorial[i] = values[i];              
				}
			}
		}
		
		// Assigns the field directly; saveId was already defaulted above.
		m_id = saveId;

		if (User.onDidLoad != null) {
			HandleDidLoad(m_data);
			User.onDidLoad(m_data);
		}		
	}
	
	/// <summary>
	/// Resets m_data and deletes the PlayerPrefs entry for m_id; Xml or Json files are left on
	/// disk. HandleDidLoad is not run, so the runtime dictionaries keep their entries until the
	/// next load.
	/// </summary>
	public void Purge() {		
		if(!string.IsNullOrEmpty(m_id)) {
			m_data = new UserData();			
			if(PlayerPrefs.HasKey(m_id)) {
				PlayerPrefs.DeleteKey(m_id);
				PlayerPrefs.Save();
			}
			
			if (User.onPurge != null) User.onPurge(m_data);
			if (User.onDidLoad != null) User.onDidLoad(m_data);
		}
	}
	
	/// <summary>
	/// Replaces data with the file's contents; unlike Load it does not check that the file exists
	/// first.
	/// </summary>
	private void DeserializeXml(string path, ref UserData data) {
		using(FileStream fs = new FileStream(path, FileMode.Open))
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(UserData));
			data = deserializer.Deserialize(fs) as UserData;
		}
	}
	
	private void DeserializeJson(string path, ref UserData data) {
		using(StreamReader reader = new StreamReader(path)) {
			 data = LitJson.JsonMapper.ToObject<UserData>(reader);
		}
	}
	

	// data
	public BuildingType GetBuildingType(string id) {
		if(m_buildings.ContainsKey(id)) {
			return m_buildings[id];	
		}
		// The cast of -1 marks an id with no recorded type.
		return (BuildingType)(-1);
	}

    /// <summary>
    /// Adds or overwrites; the change reaches m_data only when HandleWillSave runs during a save.
    /// </summary>
    public void SetBuildingType(string id, BuildingType type) {
        if (m_buildings.ContainsKey(id)) {
            m_buildings[id] = type;
        }
        else {
            m_buildings.Add(id, type);
        }
    }

    public bool AutoLoginShown {
        get { return isAutoLoginShown; }
        set { isAutoLoginShown = value; }
    }

    public JobType CurrentJobType {
        get { return m_type; }
        set { m_type = value; }
    }

    /// <summary>
    /// jobTypeIndex must be below the JobType count that Load sizes wins to.
    /// </summary>
    public int GetWins(int jobTypeIndex) {
        return m_data.wins[jobTypeIndex];
    }

        
    public void SetCurrentJob(string id) {
		m_currentJobId = id;
	}

	/// <summary>
	/// Persists the job in m_data and clears the in-memory current job.
	/// </summary>
	public void SetLastCompletedJob(string id) {
		m_data.lastCompletedJob = id;
		m_currentJobId = string.Empty;
	}
	
	public string GetLastCompletedJob() {
		return m_data.lastCompletedJob;
	}	
	
	public string GetCurrentJob() {
		return m_currentJobId;
	}

    public void SetCurrentLevel(string levelName) {
        m_currentLevel = levelName;
    }

    public string GetCurrentLevel() {
        return m_currentLevel;
    }

    public void SetCurrentDifficulty(int difficutly)
    {
        m_currentDifficulty = difficutly;
    }

    public int GetCurrentDifficutly()
    {
        return m_currentDifficulty;
    }

    public void SetLastCompletedLevel(string levelName)
    {
        m_data.lastCompletedLevel = levelName;
    }
    public string GetLastCompletedLevel()
    {
        return m_data.lastCompletedLevel;
    }
    /// <summary>
    /// string.Compare also returns 0 when both are null, so an unset current level matches an unset
    /// last level.
    /// </summary>
    public bool CurrentIsEqualToLastLevel()
    {
        if (string.Compare(m_currentLevel, m_data.lastCompletedLevel) == 0) return true;
        return false;
    }

	/// <summary>
	/// Keeps x and z only, and obj must have a CameraZoom component; nothing here is written to
	/// disk.
	/// </summary>
	public void SaveCityCameraPosition(GameObject obj) {
		m_cityCameraPosition = new Vector3(obj.transform.position.x, 0, obj.transform.position.z);
		m_cityCameraZoom 	 = obj.GetComponent<CameraZoom>().targetZoom;
		
	}
	
	/// <summary>
	/// Keeps obj's own y. SendMessage reports an error if nothing on obj handles SetZoom.
	/// </summary>
	public void LoadCityCameraPosition(GameObject obj) {
		Vector3 pos = obj.transform.position;
		pos.x 		= this.m_cityCameraPosition.x;
		pos.z 		= this.m_cityCameraPosition.z;
		obj.transform.position = pos;
		obj.SendMessage("SetZoom", m_cityCameraZoom);
	}

	/// <summary>
	/// Unknown ids read as locked; the minifig and promo getters below follow the same rule.
	/// </summary>
	public bool GetNeighborhoodUnlocked(string id) {
		if(m_neighborhoods.ContainsKey(id)) {
			return m_neighborhoods[id];	
		}
		return false;
	}

	public void SetNeighborhoodUnlocked(string id, bool unlocked) {
		if(m_neighborhoods.ContainsKey(id)) {
			m_neighborhoods[id] = unlocked;	
		}
		else {
			m_neighborhoods.Add(id, unlocked);
		}
	}

	public bool GetMinifigUnlocked(string id) {
		if(m_minifigs.ContainsKey(id)) {
			return m_minifigs[id];	
		}
		return false;
	}
	
	public void SetMinifigUnlocked(string id, bool unlocked) {
		if(m_minifigs.ContainsKey(id)) {
			m_minifigs[id] = unlocked;	
		}
		else { 
			m_minifigs.Add(id, unlocked);
		}
	}
    /// <summary>
    /// Returns m_data's own array, so changing an element changes the data that is saved.
    /// </summary>
    public CustomMinifigData[] GetCustomMinifigs()
    {
        return this.m_data.customMinifigs;
    }

	public bool GetPromoUnlocked(string code) {
		if(m_promos.ContainsKey(code)) {
			return m_promos[code];	
		}
		return false;
	}
	
	public void SetPromoUnlocked(string code, bool unlocked) {
		if(m_promos.ContainsKey(code)) {
			m_promos[code] = unlocked;	
		}
		else {
			m_promos.Add(code, unlocked);	
		}
	}

	/// <summary>
	/// Keeps activePromos free of duplicates; this list lives in m_data directly and needs no
	/// HandleWillSave.
	/// </summary>
	public void SetPromoActive(string code, bool active) {
		if (active) {
			if (!m_data.activePromos.Contains(code)) {
				m_data.activePromos.Add(code);
			}
		} else {
			if (m_data.activePromos.Contains(code)) {
				m_data.activePromos.Remove(code);
			}
		}
	}

	public bool GetPromoActive(string code) {
		return m_data.activePromos.Contains(code);
	}

	/// <summary>
	/// Spendable total is local studs plus LegoAPI's Currency: 50 local and 200 currency give 250.
	/// </summary>
	public int GetStuds() {
		return m_data.studs + SingletonBehaviour<LegoAPI>.instance.Currency;
	}

	public int GetUntrackStuds() {
		return m_data.studs;
	}

	public int GetLifetimeStuds() {
		return m_data.lifetimeStuds;
	}

	public bool HasLifetimeStuds(int amount) {
		return m_data.lifetimeStuds >= amount;
	}

	public bool HasStuds(int amount) {
		return (m_data.studs + SingletonBehaviour<LegoAPI>.instance.Currency ) >= amount;
	}

	/// <summary>
	/// The lifetime total and the EarnStuds broadcast follow only a successful AddStuds, so a
	/// negative amount changes nothing.
	/// </summary>
	public bool EarnStuds(int amount) {
		if(AddStuds(amount)) {
			m_data.lifetimeStuds += amount;
			
            Messenger<int>.Broadcast("EarnStuds", amount, MessengerMode.DONT_REQUIRE_LISTENER);
		
        	return true;
		}
		
        return false;
	}

	public bool AddStuds(int amount) {
		if(amount < 0) {
			Debug.LogError("Can't add negative studs! use RemoveStuds(int) instead");
			return false;
		}
		
        m_data.studs += amount;
		// TransactionManager receives the new running total, not the amount: 30 studs plus 20
		// deposits 50.
		SingletonBehaviour<TransactionManager>.instance.Deposit(m_data.studs);
		
        return true;
	}

	/// <summary>
	/// Spends local studs first. If they fall short but Currency covers the rest, only the
	/// shortfall is withdrawn and m_data.studs goes negative: 30 local and amount 50 withdraw 20
	/// and leave -20. Returns false without changes when neither covers it.
	/// </summary>
	public bool RemoveStuds(int amount) {
		if(amount < 0) {
			Debug.LogError("Can't remove negative studs! use AddStuds(int) instead");
			return false;
		}
        
		if(m_data.studs >= amount) {
			m_data.studs -= amount;
		}
		else if(SingletonBehaviour<LegoAPI>.instance.Currency >= (amount - m_data.studs)) {
			SingletonBehaviour<TransactionManager>.instance.Withdraw(Mathf.Max(0,amount - m_data.studs));
			m_data.studs -= amount;
		}
		else {
			return false;
		}
        
        return true;
	}
	
	/// <summary>
	/// Shifts amount between the two balances in opposite directions, with no check on sign or
	/// available funds.
	/// </summary>
	public void TransferStudsToCurrency(int amount) {
		SingletonBehaviour<LegoAPI>.instance.Currency += amount;
   		m_data.studs -= amount;
	}

	public void TransferCurrencyToStuds(int amount) {
		SingletonBehaviour<LegoAPI>.instance.Currency -= amount;
		m_data.studs += amount;
	}
	
	public TutorialStage GetTutorialStage() {
		return m_data.tutorialStage;
	}
	
	public void SetTutorialStage(TutorialStage stage) {
		m_data.tutorialStage = stage;
		
		// Broadcasts every time Completed is set, not only on the first change.
		if(stage == TutorialStage.Completed) {
			Messenger.Broadcast("CompleteTutorial", MessengerMode.DONT_REQUIRE_LISTENER);
	    }
	}

	/// <summary>
	/// Indexes the array that Load resizes to the JobType count.
	/// </summary>
	public bool GetMinigameTutorialCompleted(JobType job) {
		return m_data.minigameTutorial[job.ToIndex()];
	}

	/// <summary>
	/// Overwrites the key and value lists in data from the dictionaries; building types go out as
	/// ints because that list stores int.
	/// </summary>
	private void HandleWillSave(UserData data) {
		List<BuildingType> bTypes;
		ConvertToKeyValuesList<string, BuildingType>(m_buildings, out data.buildingKeys, out bTypes);
		data.buildingValues = new List<int>();
		foreach(BuildingType type in bTypes) {	data.buildingValues.Add((int)type);	}	

		ConvertToKeyValuesList<string, bool>(m_neighborhoods, out data.neighborhoodKeys, out data.neighborhoodValues);
		ConvertToKeyValuesList<string, bool>(m_minifigs, out data.minifigKeys, out data.minifigValues);
		ConvertToKeyValuesList<string, bool>(m_promos, out data.promoKeys, out data.promoValues);
	}
	
	/// <summary>
	/// Discards the current dictionaries and rebuilds them from data's lists, casting stored ints
	/// back to BuildingType.
	/// </summary>
	private void HandleDidLoad(UserData data) {	
		Dictionary<string, int> bTypes = ConvertToDictionary<string, int>(data.buildingKeys, data.buildingValues);
		m_buildings = new Dictionary<string, BuildingType>();
		foreach(KeyValuePair<string, int> entry in bTypes) { m_buildings.Add(entry.Key, (BuildingType)entry.Value); }
		
		m_neighborhoods = ConvertToDictionary<string, bool>(data.neighborhoodKeys, data.neighborhoodValues);
		m_minifigs 		= ConvertToDictionary<string, bool>(data.minifigKeys, data.minifigValues);
		m_promos		= ConvertToDictionary<string, bool>(data.promoKeys, data.promoValues);
	}
	
	/// <summary>
	/// Pairs keys[i] with values[i]; values needs at least as many entries as keys. A repeated key
	/// keeps its first value: keys [a,b,a] with values [true,false,false] give {a:true,b:false}.
	/// </summary>
	public Dictionary<K, V> ConvertToDictionary<K, V>(List<K> keys, List<V> values) {
		Dictionary<K, V> dict = new Dictionary<K, V>();
		for(int i = 0; i<keys.Count; i++) {
			if(!dict.ContainsKey(keys[i])) {
				dict.Add(keys[i], values[i]);
			}
		}
		return dict;
	}
	
	/// <summary>
	/// Fills two new lists in the dictionary's enumeration order, so index i of each belongs to the
	/// same entry.
	/// </summary>
	public void ConvertToKeyValuesList<K, V>(Dictionary<K, V> dictionary, out List<K> keys, out List<V> values) {
		keys 	= new List<K>();
		values 	= new List<V>();		
		foreach(KeyValuePair<K, V> entry in dictionary) {
			keys.Add(entry.Key);
			values.Add(entry.Value);
		}
	}

    // This is merging local user data and data from server
    private UserData MergeUserData(UserData localData , UserData remoteData){

        UserData merged = new UserData();
        merged.activePromos = remoteData.activePromos;

        // promo codes

            for(int i=0; i<localData.activePromos.Count;i++){
                // Appends local promo codes missing from the remote list, after the remote ones.
                if(!merged.activePromos.Contains(localData.activePromos[i])){
                    merged.activePromos.Add(localData.activePromos[i]);
                }
            }

        // building buildings

            Dictionary<string, int> remoteKeyValues = new Dictionary<string,int>();
            remoteKeyValues = ConvertToDictionary<string, int>(remoteData.buildingKeys, remoteData.buildingValues);

            Dictionary<string, int> localKeyValues = new Dictionary<string,int>();
            localKeyValues = ConvertToDictionary<string, int>(localData.buildingKeys, localData.buildingValues);

            // Buildings: a remote value wins on a shared key; local-only keys are added.
            foreach(KeyValuePair<string, int> item in localKeyValues){

                if(!remoteKeyValues.ContainsKey(item.Key)){
                    remoteKeyValues.Add(item.Key, item.Value);
                }
            }

            ConvertToKeyValuesList<string,int> (remoteKeyValues, out merged.buildingKeys , out merged.buildingValues);

        // promos

            Dictionary<string, bool> remotePromos = ConvertToDictionary<string, bool>(remoteData.promoKeys, remoteData.promoValues);

            Dictionary<string, bool> localPromos = ConvertToDictionary<string, bool>(localData.promoKeys, localData.promoValues);

            using(Dictionary<string, bool>.Enumerator enumerator = localPromos.GetEnumerator()) {                
                while (enumerator.MoveNext()) {

                    // check if already exists 
                    if(remotePromos.ContainsKey(enumerator.Current.Key)){
                        if(localPromos[enumerator.Current.Key]){
                            remotePromos[enumerator.Current.Key]=localPromos[enumerator.Current.Key];
                        }
                    }
                    else{
                        remotePromos.Add(enumerator.Current.Key,enumerator.Current.Value);
                    }
                }
            }
            ConvertToKeyValuesList<string,bool> (remotePromos, out merged.promoKeys , out merged.promoValues);



        // check  completed - merge lists
            
            merged.completed = remoteData.completed;

            // Local completed entries with no CompareWith match in the remote list are appended.
            for(int i=0;i<localData.completed.Count;i++){

                bool exists = false;

                for(int j=0;j<remoteData.completed.Count;j++){
                    if(localData.completed[i].CompareWith(remoteData.completed[j])){                        
                        exists = true;
                        break;
                    }
                }

                if(!exists){            // add the missing data 
                    merged.completed.Add(localData.completed[i]);
                }
            }

        // check customMinifigs

            if(remoteData.customMinifigs.Length < localData.customMinifigs.Length){

                // When local holds more custom minifigs, start from a copy of the local array and
                // lay the remote entries over its first slots: remote 2 and local 3 give
                // remote[0], remote[1], local[2].
                merged.customMinifigs = (CustomMinifigData[])localData.customMinifigs.Clone();

                // copy completed size data 
                for(int i=0;i<remoteData.customMinifigs.Length;i++){
                    merged.customMinifigs[i] = remoteData.customMinifigs[i];
                }

            }
            else{
                merged.customMinifigs = remoteData.customMinifigs;
            }

            
            // merged is at least as long as local here, so each local index is valid; a
            // non-default local entry fills a merged slot that is default.
            for(int i=0; i< localData.customMinifigs.Length; i++){

                // check if it exists...only change if remote data element does not exist
                if(merged.customMinifigs[i].IsDefault() && (!localData.customMinifigs[i].IsDefault())){
                    merged.customMinifigs[i] = localData.customMinifigs[i];
                }               
            }
        

        merged.lastCompletedJob = string.Empty;
        merged.lastCompletedLevel = string.Empty;

        // check studs - probably not needed because they are already counted on the server

            merged.studs = remoteData.studs >= localData.studs ? remoteData.studs : localData.studs;
            merged.lifetimeStuds = remoteData.lifetimeStuds >= localData.lifetimeStuds ? remoteData.lifetimeStuds : localData.lifetimeStuds;
        

        // check tutorial stage
            merged.tutorialStage = remoteData.tutorialStage >= localData.tutorialStage ? remoteData.tutorialStage : localData.tutorialStage;


        // check vehicle lite 

            merged.liteVehicles = remoteData.liteVehicles;

            // Vehicles are matched by name; an unlocked flag on either side leaves the merged one
            // unlocked, and unmatched local vehicles are appended.
            for(int i=0;i<localData.liteVehicles.Count;i++){

                bool exists = false;

                for(int j=0;j<remoteData.liteVehicles.Count;j++){
                    if(localData.liteVehicles[i].name == merged.liteVehicles[j].name){
                            
                        // get whichever is true 
                        if(merged.liteVehicles[j].unlocked == false){
                            merged.liteVehicles[j].unlocked = localData.liteVehicles[i].unlocked;
                        }

                        exists = true;
                        break;
                    }                    
                }
                if(!exists){            // add the missing data 
                    merged.liteVehicles.Add(localData.liteVehicles[i]);
                }
            }
        

        // check minifigs

            Dictionary<string, bool> remoteMinifigs = ConvertToDictionary<string, bool>(remoteData.minifigKeys, remoteData.minifigValues);

            Dictionary<string, bool> localMinifigs = ConvertToDictionary<string, bool>(localData.minifigKeys, localData.minifigValues);

            using(Dictionary<string, bool>.Enumerator enumerator = localMinifigs.GetEnumerator()) {                
                while (enumerator.MoveNext()) {

                    // check if already exists 
                    if(remoteMinifigs.ContainsKey(enumerator.Current.Key)){
                        if(localMinifigs[enumerator.Current.Key]){
                            remoteMinifigs[enumerator.Current.Key]=localMinifigs[enumerator.Current.Key];
                        }
                    }
                    else{
                        remoteMinifigs.Add(enumerator.Current.Key,enumerator.Current.Value);
                    }
                }
            }
            ConvertToKeyValuesList<string,bool> (remoteMinifigs, out merged.minifigKeys , out merged.minifigValues);


        //check missions

            merged.missions = remoteData.missions;

            // Missions are unioned by CompareWith, like completed.
            for(int i=0;i<localData.missions.Count;i++){

                bool exists = false;

                for(int j=0;j<remoteData.missions.Count;j++){
                    if(localData.missions[i].CompareWith(remoteData.missions[j])){
                        exists = true;
                        break;
                    }
                }
                if(!exists){            // add the missing data 
                    merged.missions.Add(localData.missions[i]);
                }
            }


        //check minigameTutorial

            if(remoteData.minigameTutorial.Length < localData.minigameTutorial.Length){

                // copy completed size data 
                merged.minigameTutorial = new bool[localData.minigameTutorial.Length];

                // copy completed size data 
                for(int i=0;i<remoteData.minigameTutorial.Length;i++){
                    merged.minigameTutorial[i] = remoteData.minigameTutorial[i];
                }


            }
            else{
                merged.minigameTutorial = remoteData.minigameTutorial;
            }
        

            for(int i=0; i<localData.minigameTutorial.Length; i++){
                if(!merged.minigameTutorial[i] && localData.minigameTutorial[i]){
                    merged.minigameTutorial[i] = localData.minigameTutorial[i];
                }
            }
        

        // check  neighborhoodKeys

            Dictionary<string, bool> remoteNeighborhoods = ConvertToDictionary<string, bool>(remoteData.neighborhoodKeys, remoteData.neighborhoodValues);

            Dictionary<string, bool> localNeighborhoods = ConvertToDictionary<string, bool>(localData.neighborhoodKeys, localData.neighborhoodValues);

            using(Dictionary<string, bool>.Enumerator enumerator = localNeighborhoods.GetEnumerator()) {                
                while (enumerator.MoveNext()) {

                    // check if already exists 
                    if(remoteNeighborhoods.ContainsKey(enumerator.Current.Key)){
                        if(localNeighborhoods[enumerator.Current.Key] != false){
                            remoteNeighborhoods[enumerator.Current.Key]=localNeighborhoods[enumerator.Current.Key];
                        }
                    }
                    else{
                        remoteNeighborhoods.Add(enumerator.Current.Key,enumerator.Current.Value);
                    }
                }
            }
            ConvertToKeyValuesList<string,bool> (remoteNeighborhoods, out merged.neighborhoodKeys , out merged.neighborhoodValues);

            // universal cars
            if(remoteData.vehicleCategories.Length < localData.vehicleCategories.Length){

                // copy completed size data 
                merged.vehicleCategories = new VehicleCategory[localData.vehicleCategories.Length];

                // copy completed size data 
                for(int i=0;i<remoteData.vehicleCategories.Length;i++){
                    merged.vehicleCategories[i] = remoteData.vehicleCategories[i];
                }
            }
            else{
                merged.vehicleCategories = remoteData.vehicleCategories;
            }

            // For a category on both sides, vehicles and promotions are paired by index up to the
            // shorter list; a locally unlocked one copies its unlocked flag, reward and unlocked
            // customs into the merged one. The customs loops run over the local count, so the
            // merged entry needs at least as many customs.
            for(int i=0; i<localData.vehicleCategories.Length; i++){


                VehicleCategory localVC = localData.vehicleCategories[i];
                VehicleCategory mergedVC = merged.vehicleCategories[i];

                if(localVC != null){

                    if(mergedVC == null){
                        merged.vehicleCategories[i] = localVC;

                    }
                    else{

                        // merge vehicles
                        for(int j=0;j<localVC.vehicles.Count && j<mergedVC.vehicles.Count;j++){

                            if(localVC.vehicles[j].unlocked){

                                mergedVC.vehicles[j].unlocked = localVC.vehicles[j].unlocked;
                                mergedVC.vehicles[j].reward = localVC.vehicles[j].reward;

                                // count takes the larger side and current is recomputed from the
                                // merged vehicles.
                                mergedVC.count = mergedVC.count < localVC.count ? localVC.count : mergedVC.count;
                                mergedVC.current = mergedVC.GetNextUnlockableVehicleName ();

                                for(int k=0; k < localVC.vehicles[j].customs.Count;k++){
                                    if(localVC.vehicles[j].customs[k].unlocked){
                                        mergedVC.vehicles[j].customs[k].CopyFrom(localVC.vehicles[j].customs[k]);
                                    }
                                }                               
                            }
                        }

                        // merge promotions
                        for(int j=0;j<localVC.promotions.Count && j<mergedVC.promotions.Count;j++){

                            if(localVC.promotions[j].unlocked){

                                mergedVC.promotions[j].unlocked = localVC.promotions[j].unlocked;
                                mergedVC.promotions[j].reward = localVC.promotions[j].reward;

                                for(int k=0; k < localVC.promotions[j].customs.Count;k++){
                                    if(localVC.promotions[j].customs[k].unlocked){
                                        mergedVC.promotions[j].customs[k].CopyFrom(localVC.promotions[j].customs[k]);
                                    }
                                }


                            }
                        }
                    }

                }                
            }


        
            // check minigame completed
            if(remoteData.wins.Length < localData.wins.Length){

                // copy completed size data 
                merged.wins = new int[localData.wins.Length];

                // copy completed size data 
                for(int i=0;i<remoteData.wins.Length;i++){
                    merged.wins[i] = remoteData.wins[i];
                }


            }
            else{
                merged.wins = remoteData.wins;
            }
            
        
            for(int i=0; i<localData.wins.Length; i++){

                if(merged.wins[i] < localData.wins[i]){
                    merged.wins[i] = localData.wins[i];
                }
            }

            // buildings lot 

            merged.buildingItemLots = remoteData.buildingItemLots;

            // Lots are matched by lotID. Within a match, local item k replaces merged item k only
            // when both share a spotID and the merged one is named "Empty"; k runs over the local
            // items, so the merged lot needs at least as many. Local lots with no match are
            // appended.
            for(int i=0;i<localData.buildingItemLots.Count;i++){

                bool exists = false;

                for(int j=0;j<merged.buildingItemLots.Count;j++){

                    // if lot matches
                    if(localData.buildingItemLots[i].lotID == merged.buildingItemLots[j].lotID){

                        exists = true;

                        //types match, then, check items, but keep updated values
                        for(int k=0;k<localData.buildingItemLots[i].items.Count;k++){

                            // item matches
                            if(localData.buildingItemLots[i].items[k].spotID == merged.buildingItemLots[j].items[k].spotID &&
                                merged.buildingItemLots[j].items[k].name == ("Empty") ){

                                    merged.buildingItemLots[j].items[k] = localData.buildingItemLots[i].items[k];
                            }
                        }
                    }
                    
                }
                if(!exists){ // add the missing data 
                    merged.buildingItemLots.Add(localData.buildingItemLots[i]);
                }
            }




        return merged;
    }   
}
