/*
 * Describes the XML shape of the building cost file: a Buildings root with Building elements
 * carrying name and unlocked attributes and the price as text.
 */
using System.Xml;
using System.Xml.Serialization;

public class BuildingData
{
    [XmlAttribute("name")]
    public string name { get; set; }
    [XmlTextAttribute(typeof(int))]
    public int price = 0;
    [XmlAttribute("unlocked")]
    public bool unlocked = true;
}

[XmlRoot("Buildings")]
public class Buildings
{
    [XmlElement("Building", typeof(BuildingData))]
    public BuildingData[] buildings { get; set; }
}
