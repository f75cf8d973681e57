/*
 * Loads building prices and unlock flags from an XML text asset in Awake, keyed by BuildingType.
 * When GameController.isLite() is true, it loads a lite asset from Resources in place of the
 * inspector one. The listing order is the file's order, followed by any enum values the file
 * leaves out. Buildings are instantiated by indexing the prefab arrays with the enum's integer
 * value and tagged with their type and category. Purchases take studs from the User singleton, and
 * the available list filters that order by prefab, unlocked flag and group flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;


public class BuildingController : SingletonBehaviour<BuildingController>
{
    public TextAsset asset = null;
    public GameObject emptyLot = null;

	[HideInInspector] public GameObject[] buildingPrefabs;
	[HideInInspector] public GameObject[] constructionPrefabs;

    /// <summary>
    /// Becomes null when Load receives a null asset, which is why every accessor checks for null
    /// before reading it.
    /// </summary>
    private Dictionary<BuildingType, BuildingData> m_data = new Dictionary<BuildingType, BuildingData>();

    /// <summary>
    /// Load replaces this list with the file's order, and Awake then appends the remaining enum
    /// values.
    /// </summary>
    private List<BuildingType> m_order = new List<BuildingType>();

    #region monobehaviour

    protected override void Awake()
    {
        base.Awake();

        if (GameController.isLite())
        {
            asset = Resources.Load("GameData/BuildingsCost_lite", typeof(TextAsset)) as TextAsset;
        }

        // Must run before the loop below, because Load reassigns m_order and would discard
        // anything appended first.
        m_data = Load(asset);
        
        // Adds every integer from 0 to the enum length minus one that is not yet listed. With 5
        // types and a file listing only 2 and 0, the order becomes 2, 0, 1, 3, 4.
        for(int i = 0, n = EnumExtensions.GetLength<BuildingType>(); i < n; ++i)
        {
            if (!m_order.Contains((BuildingType)i))
            {
                m_order.Add((BuildingType)i);
            }
        }

        // Paired with the unsubscribe in OnDestroy so a destroyed controller receives no more load
        // events.
        User.onDidLoad += HandleUserDidLoad;
    }

    protected override void OnDestroy()
    {
        User.onDidLoad -= HandleUserDidLoad;
        base.OnDestroy();
    }

    #endregion


    #region handlers

    void HandleUserDidLoad(UserData data)
    {
        SingletonBehaviour<PromoController>.instance.ApplyBuildingPromos();
    }

    #endregion


    #region create 

    public GameObject CreateEmptyLot()
    {
        return Instantiate(emptyLot, Vector3.zero, Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Returns null when the type's index lies past the array or its slot is empty.
    /// </summary>
    public string GetPrefabName(BuildingType type)
    {
        if ((int)(type) < buildingPrefabs.Length && buildingPrefabs[(int) type] != null)
        {
            return buildingPrefabs[(int)type].name;
        }

        return null;
    }

    /// <summary>
    /// The category picks the prefab array: Rig uses constructionPrefabs and LowPoly uses
    /// buildingPrefabs. Any other category leaves prefab null, so the method returns null.
    /// </summary>
    public GameObject CreateBuilding(BuildingType buildingType, BuildingCategory category)
    {
        GameObject prefab = null;

        switch (category)
        {
            case BuildingCategory.Rig:
                prefab = constructionPrefabs[(int)buildingType];
                break;
            case BuildingCategory.LowPoly:
                prefab = buildingPrefabs[(int)buildingType];
                break;
        }

        if (null != prefab)
        {
            GameObject building = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

            // The added BuildingTag records the type and category on the new instance.
            BuildingTag tag = building.AddComponent<BuildingTag>();
            tag.type = buildingType;
            tag.category = category;

            return building;
        }
        
        return null;
    }

    #endregion


    #region purchases

    /// <summary>
    /// Returns 0 for a type missing from the data, so PurchaseBuilding charges nothing for it.
    /// </summary>
    public int GetPrice(BuildingType type)
    {
        if(m_data != null && m_data.ContainsKey(type))
        {
            return m_data[type].price;
        }

        return 0;
    }

    /// <summary>
    /// Checks the balance before removing anything; when it is too low, it returns false and leaves
    /// the studs unchanged.
    /// </summary>
    public bool PurchaseBuilding(BuildingType type)
    {
        int price = GetPrice(type);

		if (SingletonBehaviour<User>.instance.HasStuds(price))
		{
			SingletonBehaviour<User>.instance.RemoveStuds(price);

			return true;
		}
		else
		{
			return false;
		}
    }

    /// <summary>
    /// Only types present in the loaded data can be unlocked; others are ignored, and IsUnlocked
    /// keeps reporting false for them.
    /// </summary>
    public void UnlockBuilding(BuildingType type)
    {
        if (m_data != null && m_data.ContainsKey(type))
        {
            m_data[type].unlocked = true;
        }
    }

    public bool IsUnlocked(BuildingType type)
    {
        if (m_data != null && m_data.ContainsKey(type))
        {
            return m_data[type].unlocked;
        }

        return false;
    }

    #endregion


    #region availability

    /// <summary>
    /// Returns the controller's own list, so a caller that edits it changes the order used
    /// everywhere.
    /// </summary>
    public List<BuildingType> GetBuildingList()
    {
        return m_order;
    }

    /// <summary>
    /// A type is kept only when its buildingPrefabs slot exists and holds a BuildingProp, the type
    /// is unlocked, and FlagsHelper.IsSet passes for flags and the prop's buildingGroup. Results
    /// keep the m_order sequence.
    /// </summary>
    public List<BuildingType> GetAvailableBuildingList(BuildingGroup flags)
    {
        List<BuildingType> result = new List<BuildingType>();

        for(int i = 0; i < m_order.Count; ++i)
        {
            BuildingType type = m_order[i];
            
            if (this.buildingPrefabs.Length > (int)type && this.buildingPrefabs[(int)type] != null)
            {
                BuildingProp prop = this.buildingPrefabs[(int)type].GetComponent<BuildingProp>();
                if (null != prop && IsUnlocked(type) && FlagsHelper.IsSet<BuildingGroup>(flags, prop.buildingGroup))
                {
                    result.Add(type);
                }
            }
        }

        return result;
    }

    public bool IsBuildingAvailable(BuildingType type)
    {
        return IsUnlocked(type);
    }

    #endregion


    #region load

    /// <summary>
    /// Besides returning the dictionary, this resets m_order to the file's order. Each entry's name
    /// attribute is converted to a BuildingType, and a repeated name throws in Dictionary.Add. A
    /// null asset returns null and leaves m_order untouched.
    /// </summary>
    public Dictionary<BuildingType, BuildingData> Load(TextAsset asset)
    {
        if (null != asset)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "Buildings";
                xRoot.IsNullable = true;
                XmlSerializer serializer = new XmlSerializer(typeof(Buildings), xRoot);
                if (serializer != null)
                {
                    Buildings file = (Buildings)serializer.Deserialize(reader);

                    Dictionary<BuildingType, BuildingData> costs = new Dictionary<BuildingType, BuildingData>();

                    m_order = new List<BuildingType>();
                    foreach (BuildingData data in file.buildings)
                    {
                        BuildingType type = EnumExtensions.GetEnumFromString<BuildingType>(data.name);

                        costs.Add(type, data);
                        m_order.Add(type);
                    }

                    return costs;
                }
            }
        }

        return null;
    }

    #endregion
}
