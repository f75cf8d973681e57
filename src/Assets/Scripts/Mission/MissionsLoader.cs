/*
 * Deserializes a mission TextAsset whose root is Missions into XMLMissions and converts each entry
 * into MissionData. Each building or minigame entry names an enum value, and its number is added
 * into the slot that name resolves to. Returns null for a null asset.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

#region XML
[XmlRoot("Missions")]
public class XMLMissions
{
    [XmlElement("Mission", typeof(XMLMission))]
    public List<XMLMission> missions = new List<XMLMission>();
}

/// <summary>
/// Raw XML shape of one mission: an id attribute, Building and Minigame name/value lists, and the
/// reward elements.
/// </summary>
public class XMLMission
{
    [XmlAttribute("id")]
    public string id { get; set; }
    [XmlArray("Buildings"), XmlArrayItem("Building", typeof(NameValue))]
    public List<NameValue> buildings = new List<NameValue>();
    [XmlArray("Minigames"), XmlArrayItem("Minigame", typeof(NameValue))]
    public List<NameValue> minigames = new List<NameValue>();
    [XmlElement("Minifig")]
    public string minifig { get; set; }
    [XmlElement("Studs")]
    public int studs { get; set; }
}


/// <summary>
/// The name attribute selects the enum value, and the element text is the count.
/// </summary>
public class NameValue
{
    [XmlAttribute("name")]
    public string name { get; set; }
    [XmlText(typeof(int))]
    public int value { get; set; }
}
#endregion


#region Loader
public static class MissionsLoader
{
    public static List<MissionData> Load(TextAsset asset)
    {
        if (null != asset)
        {
            using (var reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
                // Gives an explicit root named Missions, matching the XmlRoot on XMLMissions.
                XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "Missions";
                root.IsNullable = true;

                XmlSerializer serializer =
                    new XmlSerializer(typeof(XMLMissions), root);

                var result = (XMLMissions)serializer.Deserialize(reader);

                List<MissionData> parsedResult = new List<MissionData>();

                foreach (XMLMission xmlResult in result.missions)
                {
                    MissionData missionResult = new MissionData();
                    missionResult.id = xmlResult.id;
                    missionResult.minifig = xmlResult.minifig;
                    missionResult.studs = xmlResult.studs;

                    // Arrays span the full enums, so objectives absent from the XML stay zero.
                    missionResult.buildings = new int[EnumExtensions.GetLength<BuildingType>()];
                    missionResult.minigames = new int[EnumExtensions.GetLength<JobType>()];

                    // Uses += so repeated names accumulate: two Building entries with the same
                    // name and values 2 and 1 give 3.
                    for (int i = 0; i < xmlResult.buildings.Count; ++i)
                        missionResult.buildings[(int)EnumExtensions.GetEnumFromString<BuildingType>(xmlResult.buildings[i].name)] += xmlResult.buildings[i].value;

                    // Minigame slots use JobType.ToIndex(), the same index MissionController and
                    // UIMission use.
                    for (int i = 0; i < xmlResult.minigames.Count; ++i)
                        missionResult.minigames[EnumExtensions.GetEnumFromString<JobType>(xmlResult.minigames[i].name).ToIndex()] += xmlResult.minigames[i].value;

                    parsedResult.Add(missionResult);

                }

                return parsedResult;
            }
        }
        return null;
    }
}
#endregion
