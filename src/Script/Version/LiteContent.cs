using System;
using System.Xml.Serialization;

/// <summary>
/// The core of the Lite Version XML Content. This is an entry point for the C# deserializer.
/// Check ~(Assets/Resources/GameData/LiteVersionContent.xml) for the original content. 
/// 
/// See : http://msdn.microsoft.com/en-us/library/ms950721.aspx
/// </summary>

[XmlRoot("LiteVersion")]
public class LiteContent
{
	/// <summary>
	/// XmlSerializer needs a parameterless constructor on every type it creates.
	/// </summary>
	public LiteContent () {
	}
	/// <summary>
	/// Names must match the XML elements exactly. A missing list leaves its property null.
	/// </summary>
	[XmlArray("Buildings"),XmlArrayItem("Building", typeof (LiteBuilding))] public LiteBuilding[] buildings { get; set; }
	[XmlArray("Items"),  XmlArrayItem("Item",     typeof (LiteItem))]     public LiteItem[] items { get; set; }
	[XmlArray("Vehicles"), XmlArrayItem("Vehicle",  typeof (LiteVehicle))]  public LiteVehicle[] vehicles { get; set; }
}

/// <summary>
/// Holds specific data about the lite buildings.
/// </summary>

public class LiteBuilding
{
	public LiteBuilding () {
	}
	[XmlAttribute("name")] public string name { get; set; }
}

/// <summary>
/// Holds specific data about the lite items.
/// </summary>

public class LiteItem
{
	public LiteItem () {
	}
	[XmlAttribute("name")] public string name { get; set; }
}

/// <summary>
/// Holds specific data about the lite vehicles.
/// </summary>

public class LiteVehicle 
{
	/// <summary>
	/// Used when saving unlocked vehicles; the empty constructor below is for XmlSerializer.
	/// </summary>
	public LiteVehicle (string name, bool unlocked) 
	{
		this.name = name;
		this.unlocked = unlocked;
	}
	public LiteVehicle() {
	}
	[XmlAttribute("name")] public string name { get; set; }
	/// <summary>
	/// Parsed as an XML boolean, so "true", "false", "1" or "0".
	/// </summary>
	[XmlAttribute("unlocked")] public bool unlocked { get; set; }
}
