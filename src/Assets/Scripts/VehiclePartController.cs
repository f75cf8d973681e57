/*
 * Singleton holding every vehicle category with its vehicles, promotions and customs, built from a
 * vehicle config text asset and indexed by VehicleType. It hooks into User events: on load it
 * copies saved category state into the config-built array, on save it hands that array to the save
 * data, and on purge it rebuilds from config. Parts arrive through CollectVehiclePart, which is
 * called directly or after a won minigame, saves the user and refreshes the all-parts flag. The
 * remaining methods look up, price, lock or unlock entries by name across all categories.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePartController : IndestructibleSingletonBehaviour<VehiclePartController> {

    public TextAsset asset;
    /**
     * All parts have been collected, aka all vehicles are unlocked
     */
    private bool allParts = false;
    public bool AllPartsTaken { get { return allParts; } }


    /// <summary>
    /// Reward from the last finished minigame; set to 0 on a loss.
    /// </summary>
    private int m_lastPartRewarded = 0;
    public int LastPartRewarded { get { return m_lastPartRewarded; } }

    /**
     * An array containing all information about the vehicles and the current state
     * of their parts being collected.
     */
    private VehicleCategory[] m_vehicleCategories = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];

    /// <summary>
    /// Vehicle and promotion name to cost, filled by InitCategories.
    /// </summary>
    private Dictionary<string, int> m_parts = new Dictionary<string, int>();
    /// <summary>
    /// Custom name to cost, read by GetCustomizationCost.
    /// </summary>
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();

    public VehicleCategory[] GetVehicleCategories() {
        return m_vehicleCategories;
    }

    /// <summary>
    /// A duplicate that is destroying itself returns before subscribing, so only the surviving
    /// instance listens to User and minigame events.
    /// </summary>
    protected override void Awake () {
        base.Awake();
        if (isSelfDestructing) return;

        User.onWillSave += HandleUserWillSave;
        User.onDidLoad += HandleUserDidLoad;
        User.onPurge += HandleUserPurge;

        InitCategories();

        Messenger<JobType, bool>.AddListener("CompleteMinigame", OnCompleteMinigame);
        
    }

    protected override void OnDestroy () {
        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", OnCompleteMinigame);

        User.onWillSave -= HandleUserWillSave;
        User.onDidLoad -= HandleUserDidLoad;
        User.onPurge -= HandleUserPurge;

        base.OnDestroy();
    }

    /**
     * Initialize the array with all the categories of vehicles and read the config file
     */
    private void InitCategories() {
        // Falls back to the GameData/Vehicles resource when no asset was assigned in the
        // inspector.
        if (null == asset) {
            asset = Resources.Load("GameData/Vehicles", typeof(TextAsset)) as TextAsset;
        }
        // Clearing first lets a purge run this again without Dictionary.Add throwing on names that
        // are already present.
        m_parts.Clear();
        m_prices.Clear();
        VehicleCategory[] unsortedCategories = VehicleCategory.Load(asset);
        // Slots follow enum order, so categories[(int)VehicleType.Fire] holds the Fire entry;
        // types absent from the config stay null, and the lookup loops skip them.
        var categories = new VehicleCategory[System.Enum.GetValues(typeof(VehicleType)).Length];
        for (int i = 0; i < unsortedCategories.Length; ++i) {
            // Enum.Parse throws on a category name that matches no VehicleType member, so config
            // names must equal enum names.
            categories[(int)(VehicleType)System.Enum.Parse(typeof(VehicleType), unsortedCategories[i].name)] = unsortedCategories[i];

            // Save generic vehicle info into a primitive dictionary
            if (unsortedCategories[i] != null) {
                for (int j = 0; j < unsortedCategories[i].vehicles.Count; ++j) {
                    if (unsortedCategories[i].vehicles != null) {
                        // Dictionary.Add throws on a repeated key, so vehicle and promotion names
                        // must be unique across all categories, and so must custom names in
                        // m_prices.
                        m_parts.Add(unsortedCategories[i].vehicles[j].name, unsortedCategories[i].vehicles[j].cost);

                        foreach (VehicleCustom customs in unsortedCategories[i].vehicles[j].customs) {
                            m_prices.Add(customs.name, customs.cost);
                        }
                    }
                }
                
                for (int j = 0; j < unsortedCategories[i].promotions.Count; ++j) {
                    if (unsortedCategories[i].promotions != null) {
                        m_parts.Add(unsortedCategories[i].promotions[j].name, unsortedCategories[i].promotions[j].cost);

                        foreach (VehicleCustom customs in unsortedCategories[i].promotions[j].customs) {
                            m_prices.Add(customs.name, customs.cost);
                        }
                    }
                }
            }
        }
        // Replacing the whole array drops any previously loaded unlock state, which a purge relies
        // on.
        m_vehicleCategories = categories;
    }

    private void HandleUserDidLoad(UserData data) {
        // Saved categories are matched by index, so saved order must follow VehicleType order;
        // slots with no config category are skipped and take nothing from the save.
        for (int i = 0; i < data.vehicleCategories.Length; ++i) {
            if (m_vehicleCategories[i] != null) {
                m_vehicleCategories[i].CopyFrom(data.vehicleCategories[i]);
            }
        }
        // Recomputed here because loaded progress can complete categories.
        allParts = CheckAllVehiclesUnlocked();
    }

    private void HandleUserWillSave(UserData data) {
        // Assigns the live array, so the save data refers to the same category objects this
        // controller changes.
        data.vehicleCategories = m_vehicleCategories;
    }

    private void HandleUserPurge(UserData data) {
        // Rebuilding from config discards all unlock and part progress held in memory.
        InitCategories();
    }

    /**
     * Returns a vehicle type that has not been completed - that the player does not have all the parts for.
     * By passing in "cityPart" as true you will exclude categories that do not allow city parts.
     */
    public VehicleType GetRandomVehicleType(bool cityPart = false) {
        // Collects incomplete categories, keeping only those that allow city parts when cityPart
        // is set; the first entry after shuffling is the random pick.
        List<VehicleType> list = new List<VehicleType>();
        for (int i = 0; i < m_vehicleCategories.Length; ++i) {
            var vehicles = m_vehicleCategories[i];
            if (null != vehicles && !vehicles.IsCompleted()) {
                if (!cityPart || vehicles.allowCityPart)
                    list.Add((VehicleType)i);
            }
        }
        if (list.Count > 0) {
            list.Shuffle();
            return (VehicleType)list[0];
        }
        // -1 signals that no category qualifies; VehiclePartDispatcher.CreatePart treats it as
        // nothing to spawn.
        return (VehicleType)(-1);
    }

    /// <summary>
    /// Returns the configured cost for a vehicle or promotion name, or 0 with a log line when the
    /// name is unknown.
    /// </summary>
    public int GetVehicleParts(string name) {
        if (m_parts.ContainsKey(name)) {
            return m_parts[name];
        }
        Debug.Log(name + " not found !");
        return 0;
    }

    /**
     * Returns whether all the categories of vehicles are unlocked - in other words,
     * it has collected all the vehicle parts.
     */
    private bool CheckAllVehiclesUnlocked() {
        // Null slots are ignored, so a config with no categories counts as all unlocked.
        foreach (var category in m_vehicleCategories) {
            if (null != category && !category.IsCompleted()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True only when the name matches no vehicle, promotion or custom in any category.
    /// </summary>
    public bool IsGeneric(string _name) {
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    if (vehicle.name == _name) return false;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == _name)
                            return false;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    if (vehicle.name == _name) return false;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == _name)
                            return false;
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the unlocked flag of the first vehicle, promotion or custom whose name matches; a
    /// name found nowhere reports unlocked.
    /// </summary>
    public bool IsUnlocked(string name) {
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    if (vehicle.name == name) return vehicle.unlocked;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == name)
                            return custom.unlocked;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    if (vehicle.name == name) return vehicle.unlocked;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == name)
                            return custom.unlocked;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Resets vehicles and promotions only; custom unlock flags and reward flags stay as they are.
    /// </summary>
    public void LockAllVehicles() {
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    vehicle.unlocked = false;
                }
                foreach (var vehicle in category.promotions) {
                    vehicle.unlocked = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets every vehicle, promotion and custom unlocked without saving the user.
    /// </summary>
    public void UnlockedAllVehicles() {
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    vehicle.unlocked = true;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        custom.unlocked = true;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    vehicle.unlocked = true;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        custom.unlocked = true;
                    }
                }
            }
        }
    }

    public void UnlockVehicle(string name, int customization = 0) {

        // In the lite build the unlock is also recorded with LiteVersionController before the
        // normal flag is set.
        if (GameController.isLite()) {
            SingletonBehaviour<LiteVersionController>.instance.SetUnlockedVehicle(name);
        }

        // Only vehicle and promotion names match here, not custom names; the search stops at the
        // first match.
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    if (vehicle.name == name) {
                        vehicle.unlocked = true;
                        SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.name;
                        // customization is 1-based: 1 unlocks customs[0], and the recorded
                        // last-unlocked name becomes that custom's name instead of the vehicle's.
                        if (customization > 0) {
                            vehicle.customs[customization - 1].unlocked = true;
                            SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.customs[customization - 1].name;
                        }
                        return;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    if (vehicle.name == name) {
                        vehicle.unlocked = true;
                        SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.name;
                        if (customization > 0) {
                            vehicle.customs[customization - 1].unlocked = true;
                            SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.customs[customization - 1].name;
                        }
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors UnlockVehicle but also clears the reward flag; it still writes lastVehicleUnlocked,
    /// using the name that was locked.
    /// </summary>
    public void LockVehicle(string name, int customization = 0) {
        foreach (var category in m_vehicleCategories) {
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    if (vehicle.name == name) {
                        vehicle.unlocked = false;
                        vehicle.reward = false;
                        SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.name;
                        if (customization > 0) {
                            vehicle.customs[customization - 1].unlocked = false;
                            SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.customs[customization - 1].name;
                        }
                        return;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    if (vehicle.name == name) {
                        vehicle.unlocked = false;
                        vehicle.reward = false;
                        SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.name;
                        if (customization > 0) {
                            vehicle.customs[customization - 1].unlocked = false;
                            SingletonBehaviour<User>.instance.lastVehicleUnlocked = vehicle.customs[customization - 1].name;
                        }
                        return;
                    }
                }
            }
        }
    }

    /**
     * Collect a vehicle part of a certain type and add it to the cache, then Save
     */
    public void CollectVehiclePart(VehicleType type, int count = 1, bool cityPart = false) {
        // In the lite build, parts are granted only while the tutorial is not yet Completed; after
        // that the call does nothing.
        if (GameController.isLite()) {
            if (SingletonBehaviour<TutorialController>.instance.stage != TutorialStage.Completed) {
                m_vehicleCategories[(int)type].AddParts(count, cityPart);
                SingletonBehaviour<User>.instance.Save();
                allParts = CheckAllVehiclesUnlocked();
            }
        } else {
            // Parts go to the category at the enum's index, then the user is saved and the
            // all-parts flag refreshed.
            m_vehicleCategories[(int)type].AddParts(count, cityPart);
            SingletonBehaviour<User>.instance.Save();
            allParts = CheckAllVehiclesUnlocked();
        }
    }

    public int GetCustomizationCost(string name, int index) {
        // Indexes 1 and 2 select the _a and _b custom keys, so ("Car", 1) looks up "Car_a"; any
        // other index prices the bare name, and an unknown key costs 0.
        if (index == 1) {
            name += "_a";
        }
        else if (index == 2) {
            name += "_b";
        }

        if (m_prices.ContainsKey(name)) {
            return m_prices[name];
        }

        return 0;
    }

    public VehicleType GetVehicleType(JobType jobtype) {
        // Police is the fallback for job types not listed; Emergency and Racer both map to
        // GreatVehicle, and Raid maps to Police.
        VehicleType type = VehicleType.Police;
        switch(jobtype) {
            case JobType.Airport: type = VehicleType.Airport; break;
            case JobType.CoastGuard: type = VehicleType.CoastGuard; break;
            case JobType.Emergency: type = VehicleType.GreatVehicle; break;
            case JobType.Fire: type = VehicleType.Fire; break;
            case JobType.Police: type = VehicleType.Police; break;
            case JobType.Racer: type = VehicleType.GreatVehicle; break;
            case JobType.Raid: type = VehicleType.Police; break;
            case JobType.Arctic: type = VehicleType.Arctic; break;
        }
        return type;
    }

    public VehicleType GetTypeForVehicle(string name) {
        // Returns the index of the first category containing the name as a vehicle, promotion or
        // custom, or -1 when none does.
        for (int i = 0; i < m_vehicleCategories.Length; i++) {
            var category = m_vehicleCategories[i];
            if (null != category) {
                foreach (var vehicle in category.vehicles) {
                    if (vehicle.name == name) return (VehicleType)i;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == name)
                            return (VehicleType)i;
                    }
                }
                foreach (var vehicle in category.promotions) {
                    if (vehicle.name == name) return (VehicleType)i;
                    foreach (VehicleCustom custom in vehicle.customs) {
                        if (custom.name == name)
                            return (VehicleType)i;
                    }
                }
            }
        }
        return (VehicleType)(-1);
    }

    public string GetDefaultVehicleForCategory(VehicleType type) {
        // The first listed vehicle is the default; a null or empty category yields an empty
        // string.
        var category = m_vehicleCategories[(int)type];
        if (null != category && null != category.vehicles && category.vehicles.Count > 0) {
            return category.vehicles[0].name;
        }
        return string.Empty;
    }

    private void OnCompleteMinigame(JobType type, bool win) {
        // Reset first so a loss reports 0 parts for the last minigame.
        m_lastPartRewarded = 0;
        if (win) {
            // The reward is looked up by job name and the currently loaded scene, then granted to
            // the category the job maps to.
            var reward = SingletonBehaviour<MinigameLauncher>.instance.GetMinigameReward(type.ToString(), Application.loadedLevelName);
            m_lastPartRewarded = reward;
            CollectVehiclePart(GetVehicleType(type), reward);
        }
    }
}
