/*
 * Deserialises the minigame configuration XML into model classes. A Categories root holds Category
 * elements, each with a name attribute and a Difficulties list. Each Difficulty entry carries a
 * name attribute, Goal and Reward elements and a Levels list of Name elements.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;

// XML model classes
[XmlRoot("Categories")]
public class MinigamesCategoriesLoader
{
	[XmlElement("Category", typeof(MinigameCategoryLoader))]
	public List<MinigameCategoryLoader> Categories = new List<MinigameCategoryLoader>();
}

public class MinigameCategoryLoader
{
	[XmlAttribute("name")]
	public string Category {get; set; }

	[XmlArray("Difficulties")]
	[XmlArrayItem("Difficulty", typeof(DifficultyLoader))]
	public List<DifficultyLoader> Difficulties = new List<DifficultyLoader>();
}

public class DifficultyLoader
{
	[XmlAttribute("name")]
	public string Difficulty { get; set; }
	/// <summary>
	/// Without an XML attribute marker, Goal and Reward are read as child elements; a missing
	/// element leaves 0.
	/// </summary>
	public int Goal { get; set; }
	public int Reward { get; set; }

	[XmlArray("Levels")]
	[XmlArrayItem("Name")]
	public List<string> Levels = new List<string>();
}

public static class MinigameLoader
{
	public static MinigamesCategoriesLoader Load(TextAsset asset)
	{
		if (null != asset)
		{
			using (var sr = new StreamReader(new MemoryStream(asset.bytes)))
			{
				// The root override repeats the class's XmlRoot name, so the document element must
				// be Categories.
				XmlRootAttribute rootAttribute = new XmlRootAttribute();
				rootAttribute.ElementName = "Categories";
				rootAttribute.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(MinigamesCategoriesLoader), rootAttribute);
				XmlReaderSettings settings = new XmlReaderSettings();
				// A null resolver stops the reader from fetching external resources referenced by
				// the document.
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(sr, settings))
				{
					var levelsLoader = (MinigamesCategoriesLoader) serializer.Deserialize(reader);
					return levelsLoader;
				}
			}
		}
		// A null asset gives null.
		return null;
	}
}
