/*
 * Central store for promo codes. Awake reads the promo and alias XML assets into `_promos` and
 * `_promoAliases`. UnlockPromo resolves an entered code, records it on the User, grants its reward
 * and broadcasts success or failure. UIPromo answers success by broadcasting
 * "ProvideContentForPromo", which brings the player to the reward. The unlocked and active flags
 * live on the User; the query methods here always read them from there. Other systems ask this
 * class whether special or multiplier promos are active and apply multipliers to studs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class PromoController : SingletonBehaviour<PromoController>
{
    /// <summary>
    /// Keyed by promo code. Lookups in UnlockPromo use upper case, so codes are expected to be
    /// stored in upper case.
    /// </summary>
    public Dictionary<string, PromoData> _promos = new Dictionary<string, PromoData>();
    /// <summary>
    /// Maps an alias name to a promo code, both taken as written in the alias XML.
    /// </summary>
    public Dictionary<string, string> _promoAliases = new Dictionary<string, string>();
    public TextAsset assetPromo;
    public TextAsset assetAlias;

    void Initialize()
    {
        // Load promo codes
        PromoDataXML[] promoDatasPromo = Load(assetPromo);
        if (promoDatasPromo != null)
        {
            for (int i = 0; i < promoDatasPromo.Length; ++i)
            {

                // For these types, the XML `value` is turned into the int field, and `data` is
                // kept only when present. For all other types, only `data` is stored and `value`
                // stays 0.
                if (promoDatasPromo[i].type == PromoType.Building || promoDatasPromo[i].type == PromoType.Studs || promoDatasPromo[i].type == PromoType.Special || promoDatasPromo[i].type == PromoType.Hide  || promoDatasPromo[i].type == PromoType.Parts || promoDatasPromo[i].type == PromoType.Multiplier)
                {
                    if (!string.IsNullOrEmpty(promoDatasPromo[i].data))
                    {
                        // Special promos store the PromoSpecial enum as an int, so
                        // IsSpecialPromoActive can compare it with a cast.
                        if(promoDatasPromo[i].type == PromoType.Special)
                            _promos.Add(promoDatasPromo[i].code, new PromoData(promoDatasPromo[i].type, (int)EnumExtensions.GetEnumFromString<PromoSpecial>(promoDatasPromo[i].value), promoDatasPromo[i].data));
                        else
                            _promos.Add(promoDatasPromo[i].code, new PromoData(promoDatasPromo[i].type, int.Parse(promoDatasPromo[i].value), promoDatasPromo[i].data));
                            
                    }
                    else
                    {
                        if( promoDatasPromo[i].type == PromoType.Building )
                            _promos.Add(promoDatasPromo[i].code, new PromoData(promoDatasPromo[i].type, (int)EnumExtensions.GetEnumFromString<BuildingType>(promoDatasPromo[i].value)));    
                        else
                            _promos.Add(promoDatasPromo[i].code, new PromoData(promoDatasPromo[i].type, int.Parse(promoDatasPromo[i].value)));    
                    }
                }
                else
                {
                    _promos.Add(promoDatasPromo[i].code, new PromoData(promoDatasPromo[i].type, promoDatasPromo[i].data));
                }
            }
        }

        // Returns null if there is no alias asset.
        _promoAliases = LoadAlias(assetAlias);
        
        // reset active multiplier
        DisableActiveMultiplier();
    }

    protected override void Awake()
    {
        base.Awake();

        User.onDidLoad += HandleUserDidLoad;

        // The Resources assets are used only when no asset was assigned.
        if(!assetPromo)  assetPromo = Resources.Load("GameData/Promo", typeof(TextAsset)) as TextAsset;
        if (!assetAlias) assetAlias = Resources.Load("GameData/PromoAlias", typeof(TextAsset)) as TextAsset;

        Initialize();

        Messenger<string>.AddListener("ProvideContentForPromo", OnProvideContentForPromo);
    }

    protected override void OnDestroy()
    {
        User.onDidLoad -= HandleUserDidLoad;

        Messenger<string>.RemoveListener("ProvideContentForPromo", OnProvideContentForPromo);

        base.OnDestroy();
    }
    
    /// <summary>
    /// Copies each promo's unlocked flag from the freshly loaded user data into the cached
    /// PromoData.
    /// </summary>
    void HandleUserDidLoad(UserData data)
    {
        foreach (var entry in _promos)
        {
            entry.Value.unlocked = GetPromoUnlocked(entry.Key);
        }
    }

    /// <summary>
    /// Entered codes are upper-cased first. An alias is found only if its name is stored in upper
    /// case, and its target is upper-cased too. A known code that is already unlocked does nothing
    /// and broadcasts nothing. An unknown code broadcasts "UnlockPromoFailed" with the upper-cased
    /// text.
    /// </summary>
    public void UnlockPromo(string code)
    {
        code = code.ToUpper();

        if (_promoAliases.ContainsKey(code))
            code = _promoAliases[code].ToUpper();


        if (_promos.ContainsKey(code))
        {
            if (false == SingletonBehaviour<User>.instance.GetPromoUnlocked(code))
            {
                SingletonBehaviour<User>.instance.SetPromoUnlocked(code, true);
                // The reward is granted before Save, so the stud and unlock changes are saved
                // together with the unlock flag.
                _promos[code].unlocked = true;
                OnUnlockPromoSuccess(code);
                SingletonBehaviour<User>.instance.Save();
                Messenger<string>.Broadcast("UnlockPromoSuccess", code);
            }
        }
        else
        {
            Messenger<string>.Broadcast("UnlockPromoFailed", code);
        }
    }

    /// <summary>
    /// Grants the reward for a newly unlocked code. Studs and Hide pay `value` studs. Special,
    /// Multiplier and SpecialBuilding are only marked active, so their effect comes later from
    /// whoever checks the active flag.
    /// </summary>
    void OnUnlockPromoSuccess(string code)
    {
        PromoData promo = _promos[code];

        switch(promo.type)
        {
            case PromoType.Studs:
                SingletonBehaviour<User>.instance.EarnStuds(promo.value);
                break;
            case PromoType.Parts:
                SingletonBehaviour<VehiclePartController>.instance.CollectVehiclePart(EnumExtensions.GetEnumFromString<VehicleType>(promo.data), promo.value, false);
                break;
            case PromoType.Vehicle:
                SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(promo.data, 0);
                break;
            case PromoType.Building:
                SingletonBehaviour<BuildingController>.instance.UnlockBuilding((BuildingType) promo.value);
                break;
            case PromoType.Minifig:
                SingletonBehaviour<User>.instance.SetMinifigUnlocked(promo.data, true);
                break;
            case PromoType.Prop:
                SingletonBehaviour<ItemController>.instance.UnlockItem(promo.data);
                break;
            case PromoType.Special:
                SetPromoActive(code, true);
                break;
            case PromoType.Multiplier:
                SetPromoActive(code, true);
                break;
            case PromoType.SpecialBuilding:
                SetPromoActive(code, true);
                break;
            case PromoType.Hide:
                SingletonBehaviour<User>.instance.EarnStuds(promo.value);
                break;
        }
    }

    /// <summary>
    /// Reached through the "ProvideContentForPromo" broadcast after the unlock animation; `code`
    /// must be a key of `_promos`. The promo type decides the scene or minigame to open, and types
    /// with no case open nothing. Every call then asks for a rewards check and logs an analytics
    /// event.
    /// </summary>
    void OnProvideContentForPromo( string code )
    {
        PromoData promo = _promos[code];

        switch (promo.type)
        {
            case PromoType.Vehicle:
                SingletonBehaviour<User>.instance.garage.category = SingletonBehaviour<VehiclePartController>.instance.GetTypeForVehicle(promo.data);
                SingletonBehaviour<User>.instance.garage.vehicle = promo.data;
                SingletonBehaviour<SceneManager>.instance.LoadLevel("Garage", string.Empty, true, false);
                break;
            case PromoType.Minifig:
                SingletonBehaviour<User>.instance.lastMinifigUnlocked = promo.data;
                SingletonBehaviour<SceneManager>.instance.LoadLevel("Plaza", string.Empty, true, false);
                break;
            case PromoType.Special:
                JobType specialType = EnumExtensions.GetEnumFromString<JobType>(promo.data);
                SingletonBehaviour<MinigameLauncher>.instance.Launch(specialType, -1);
                break;
            case PromoType.Multiplier:
                JobType multiplierType = EnumExtensions.GetEnumFromString<JobType>(promo.data);
                SingletonBehaviour<MinigameLauncher>.instance.Launch(multiplierType, -1);
                break;
            case PromoType.SpecialBuilding:
                SingletonBehaviour<SceneManager>.instance.LoadLevel("Arctic", string.Empty, true, false);
                break;
        }

        Messenger.Broadcast("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);

        // Track Promo Code Entered
        Dictionary<string, string> eventData = new Dictionary<string, string>();
        eventData["category"] = "PromoCode";
        eventData["action"] = "Entered";
        eventData["label"] = code;
        SingletonBehaviour<AnalyticsManager>.instance.LogEvent(eventData);
    }

    /// <summary>
    /// Re-applies rewards that live outside the User, namely buildings and props, for every
    /// unlocked promo. Callers run these again as needed.
    /// </summary>
    public void ApplyBuildingPromos()
    {
        foreach( var promo in _promos)
        {
            if (promo.Value.type == PromoType.Building && GetPromoUnlocked(promo.Key))
            {
                SingletonBehaviour<BuildingController>.instance.UnlockBuilding((BuildingType) promo.Value.value);
            }

        }
    }

    public void ApplyPropPromos()
    {
        foreach (var promo in _promos)
        {
            if (promo.Value.type == PromoType.Prop && GetPromoUnlocked(promo.Key))
            {
                SingletonBehaviour<ItemController>.instance.UnlockItem( promo.Value.data );
            }
        }
    }

    /// <summary>
    /// True when at least one unlocked and active Special promo stores this PromoSpecial value.
    /// </summary>
    public bool IsSpecialPromoActive(PromoSpecial special)
    {
        foreach (var promo in _promos)
        {
            if (promo.Value.type != PromoType.Special)
                continue;
            if (promo.Value.value != (int)special)
                continue;
            if (!GetPromoUnlocked(promo.Key))
                continue;
            if (!GetPromoActive(promo.Key))
                continue;

            return true;
        }

        return false;
    }

    public bool IsMultiplierPromoActive(JobType type)
    {
        foreach (var promo in _promos)
        {
            if (promo.Value.type != PromoType.Multiplier)
                continue;
            // Parses `data` as a JobType. GetCodeMultiplierPromoActive instead compares the raw
            // text with the enum name.
            if (EnumExtensions.GetEnumFromString<JobType>(promo.Value.data) != type)
                continue;
            if (!GetPromoUnlocked(promo.Key))
                continue;
            if (!GetPromoActive(promo.Key))
                continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first unlocked and active Multiplier code whose data text equals the job type's
    /// name, or null if there is none.
    /// </summary>
    public string GetCodeMultiplierPromoActive(JobType type)
    {
        foreach (var promo in _promos)
        {
            if (promo.Value.type != PromoType.Multiplier)
                continue;
            if (promo.Value.data != type.ToString())
                continue;
            if (!GetPromoUnlocked(promo.Key))
                continue;
            if (!GetPromoActive(promo.Key))
                continue;

            return promo.Key;
        }

        return null;
    }

    public bool GetPromoUnlocked(string code)
    {
        return SingletonBehaviour<User>.instance.GetPromoUnlocked(code);
    }

    public bool GetPromoActive(string code)
    {
        return SingletonBehaviour<User>.instance.GetPromoActive(code);
    }

    /// <summary>
    /// Changes only the User's record; callers must call Save themselves to keep it.
    /// </summary>
    public void SetPromoActive(string code, bool active)
    {
        SingletonBehaviour<User>.instance.SetPromoActive(code, active);
    }

    /// <summary>
    /// disable active multiplier promo when load level City
    /// </summary>
    public void DisableActiveMultiplier()
    {
        if (Application.loadedLevelName == "City")
        {
            foreach (var promo in _promos)
            {
                if (promo.Value.type != PromoType.Multiplier)
                    continue;
                if (!GetPromoUnlocked(promo.Key))
                    continue;
                if (!GetPromoActive(promo.Key))
                    continue;

                SetPromoActive(promo.Key, false);
            }
        }
    }

    /// <summary>
    /// Apply multiplier to the studs earned after mission completed
    /// </summary>
    /// <returns>added amount when the multiplier active, 0 when not</returns>
    public int ApplyMultiplier(JobType type, int amout)
    {
        // Only the first matching active multiplier is used.
        string code = GetCodeMultiplierPromoActive(type);
        Debug.Log(code);

        if (!string.IsNullOrEmpty(code))
        {
            int value = _promos[code].value;

            // For example, a value of 3 and an amount of 100 pays 300 extra studs and returns 300.
            // The promo is then switched off, so it applies only once.
            if (value > 0)
            {
                SingletonBehaviour<User>.instance.EarnStuds(value * amout);
                SetPromoActive(code, false);

                return value * amout;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the active multiplier for the job type, or -1 when none is active.
    /// </summary>
    public int GetMultiplier(JobType type)
    {
        string code = GetCodeMultiplierPromoActive(type);

        if (!string.IsNullOrEmpty(code))
        {
            return _promos[code].value;
        }

        return -1;
    }

    /// <summary>
    /// Parses the asset's bytes as a "Promo" root holding Code elements. Returns null when the
    /// asset is null.
    /// </summary>
    public PromoDataXML[] Load(TextAsset asset)
    {
        if (null != asset)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {            
                XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "Promo";
                root.IsNullable  = true;
                XmlSerializer serializer = new XmlSerializer( typeof(PromoList), root );
                PromoList promoList = serializer.Deserialize( reader ) as PromoList;
                return promoList.promoList;            
            }
        }
        return null;
    }

    public Dictionary<string, string>  LoadAlias(TextAsset asset)
    {
        if (null != asset)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
                XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "PromoAlias";
                root.IsNullable = true;
                XmlSerializer serializer = new XmlSerializer(typeof(PromoAlias), root);
                PromoAlias promoList = serializer.Deserialize(reader) as PromoAlias;

                Dictionary<string, string> aliases = new Dictionary<string,string>();

                // Add throws on a duplicate alias name.
                foreach (var n in promoList.promoAliasList)
                {
                    aliases.Add(n.name, n.code);
                }

                return aliases;
            }
        }
        return null;
    }

}
