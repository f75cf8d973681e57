/*
 * Deserializes minifig definitions from an XML text asset whose root element is Minifigs, and
 * defines the classes that its elements and attributes map onto. Load returns the array of
 * entries, or null when no asset is given.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public static class MinifigLoader
{
    public static MinifigData[] Load (TextAsset asset)
    {
        if (null != asset) {
            using (StreamReader stream = new StreamReader (new MemoryStream (asset.bytes))) {
                XmlRootAttribute xRoot = new XmlRootAttribute ();
                // The root name is set explicitly so that the Minifigs class binds to the Minifigs
                // root element.
                xRoot.ElementName = "Minifigs";
                xRoot.IsNullable = true;
                XmlSerializer serializer = new XmlSerializer (typeof(Minifigs), xRoot);
                Minifigs result = (Minifigs)serializer.Deserialize (stream);
                return result.minifigs;
            }
        }
        return null;
    }
}

public class Minifigs
{
    /// <summary>
    /// Each Minifig element sits directly under the root with no wrapper element, and each one
    /// becomes an array entry.
    /// </summary>
    [XmlElement ("Minifig", typeof(MinifigData))]
    public MinifigData[] minifigs { get; set; }
}

public class MinifigData
{

    public MinifigData ()
    {
    }

    /// <summary>
    /// Sets only the material and the accessories. The name and customization stay null.
    /// </summary>
    public MinifigData (string material, AccessoryData[] accessories)
    {
        this.material = material;
        this.accessories = accessories;
    }

    [XmlAttribute ("name")]
    public string name { get; set; }

    [XmlElement ("Material")]
    public string material { get; set; }

    /// <summary>
    /// Accessory entries are nested in an Accessories wrapper element, one Accessory element each.
    /// </summary>
    [XmlArray ("Accessories"), XmlArrayItem ("Accessory")]
    public AccessoryData[] accessories { get; set; }

    [XmlElement ("Customization")]
    public MinifigCustomizationData customization { get; set; }

    /// <summary>
    /// Parsed as an XML boolean. When the element is missing, the value stays false.
    /// </summary>
    [XmlElement ("Unlocked")]
    public bool unlocked { get; set; }
}

public class AccessoryData
{

    public AccessoryData ()
    {
    }

    public AccessoryData (string name)
    {
        this.name = name;
    }

    [XmlAttribute ("type")]
    public string type { get; set; }

    [XmlAttribute ("gender")]
    public string gender { get; set; }

    /// <summary>
    /// The element's text content is the accessory name, while type and gender come from attributes
    /// on the same element.
    /// </summary>
    [XmlText]
    public string name { get; set; }
}

public class MinifigCustomizationData
{
    public MinifigCustomizationData ()
    {
    }

    [XmlElement ("Head")]
    public MinifigCustomizationPart head { get; set; }

    [XmlElement ("Body")]
    public MinifigCustomizationPart body { get; set; }

    [XmlElement ("Legs")]
    public MinifigCustomizationPart legs { get; set; }
}

public class MinifigCustomizationPart
{

    public MinifigCustomizationPart ()
    {
    }

    /// <summary>
    /// As with accessories, the element text is the part name, and the gender comes from an
    /// attribute.
    /// </summary>
    [XmlText]
    public string name { get; set; }

    [XmlAttribute ("gender")]
    public string gender { get; set; }
}
