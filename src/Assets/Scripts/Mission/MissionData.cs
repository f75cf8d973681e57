/*
 * Holds one mission's remaining objectives and reward as an XML-serializable object. minigames is
 * indexed by JobType.ToIndex() and buildings by BuildingType value; each entry is the count still
 * needed, and zero or less means done. MissionController counts these entries down, tests
 * IsComplete, and uses Clone and CopyFrom to keep definitions apart from progress.
 */
using System;
using System.Xml.Serialization;

[Serializable]
[XmlType("Description")]
public class MissionData
{
    [XmlElement("Id")]
    public string id { get; set; }
    [XmlElement("NeighborhoodId")]
    public string neighborhoodId { get; set; }
    [XmlArray("Minigames")]
    public int[] minigames { get; set; }
    [XmlArray("Buildings")]
    public int[] buildings { get; set; }
    [XmlElement("Rewarded")]
    public bool rewarded { get; set; }
    [XmlElement("Minifig")]
    public string minifig { get; set; }
    [XmlElement("Studs")]
    public int studs { get; set; }

    public MissionData()
    {
        // Sizes both arrays to the current enum lengths, so every slot exists and starts at zero.
        minigames = new int[Enum.GetValues(typeof(JobType)).Length];
        buildings = new int[Enum.GetValues(typeof(BuildingType)).Length];
    }

    /// <summary>
    /// True when no entry in either array is above zero, which includes both arrays being empty.
    /// </summary>
    public bool IsComplete()
    {
        foreach (int item in minigames)
            if (item > 0)
                return false;

        foreach (int item in buildings)
            if (item > 0)
                return false;

        return true;
    }

    /// <summary>
    /// Counts open objectives, not units: minigames {2,0,1} with all buildings at zero gives 2.
    /// </summary>
    public int GetMissionsCount()
    {
        int count = 0;
        foreach (int item in minigames)
            if (item > 0)
                count++;

        foreach (int item in buildings)
            if (item > 0)
                count++;

        return count;
    }

    public MissionData Clone()
    {
        // Deep copy, since CopyFrom gives the new instance its own arrays.
        MissionData newData = new MissionData();

        newData.CopyFrom(this);

        return newData;
    }

    public void CopyFrom(MissionData other)
    {
        id = other.id;
        neighborhoodId = other.neighborhoodId;
        rewarded = other.rewarded;
        minifig = other.minifig;
        studs = other.studs;

        minigames = new int[other.minigames.Length];
        for (int i = 0; i < other.minigames.Length; i++)
            minigames[i] = other.minigames[i];

        // buildings is sized to the current enum length, while minigames keeps the source's
        // length.
        buildings = new int[Enum.GetValues(typeof(BuildingType)).Length];
        for (int i = 0; i < other.buildings.Length; i++)
            buildings[i] = other.buildings[i];
    }

    /// <summary>
    /// Compares id, minifig, studs and every count; neighborhoodId and rewarded are ignored.
    /// </summary>
    public bool CompareWith(MissionData other)
    {
        if (id != other.id) return false;
        if (minifig != other.minifig) return false;
        if (studs != other.studs) return false;


        if (minigames.Length != other.minigames.Length) return false;
        for (int i = 0; i < other.minigames.Length; i++)
        {
            if (minigames[i] != other.minigames[i])
                return false;
        }

        if (buildings.Length != other.buildings.Length) return false;
        for (int i = 0; i < other.buildings.Length; i++)
        {
            if (buildings[i] != other.buildings[i])
                return false;
        }

        return true;
    }

    /// <summary>
    /// Pads or truncates buildings to the current BuildingType count and keeps existing values; for
    /// example, a saved array of 10 with an enum of 12 gains two zero slots.
    /// </summary>
    public void Update()
    {
        if (buildings.Length != Enum.GetValues(typeof(BuildingType)).Length)
        {
            int[] newBuildings = new int[Enum.GetValues(typeof(BuildingType)).Length];
            for (int i = 0; i < buildings.Length && i < newBuildings.Length; ++i)
            {
                newBuildings[i] = buildings[i];
            }
            buildings = newBuildings;
        }
    }
}
