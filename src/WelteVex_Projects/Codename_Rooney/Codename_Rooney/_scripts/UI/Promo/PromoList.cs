/*
 * XML shape of the promo list. Each Code element carries the code, its type, and value and data as
 * text. PromoController.Initialize turns each one into a PromoData, where `value` is converted to
 * an int according to the type.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("Promo")]
public class PromoList
{
  [XmlElement("Code", typeof(PromoDataXML))]
  public PromoDataXML[] promoList { get; set; }
}

public class PromoDataXML
{
    /// <summary>
    /// The XML attribute "name" holds the promo code itself.
    /// </summary>
    [XmlAttribute("name")]
    public string code { get; set; }
    [XmlAttribute("type")]
    public PromoType type { get; set; }
    [XmlAttribute("value")]
    public string value { get; set; }
    [XmlAttribute("data")]
    public string data { get; set; }
}

/// <summary>
/// Runtime form of a promo. Fields not set by the constructor used keep their defaults, so value is
/// 0 and data is null. The `unlocked` field is a cached copy that is updated on user load and on
/// unlock.
/// </summary>
public class PromoData
{
    public PromoType type;
    public int    value;
    public string data;
    public bool unlocked;
    public bool active;

    public PromoData(PromoType type, int value, string data)
    {
        this.type = type;
        this.value = value;
        this.data = data;
    }
    
    public PromoData(PromoType type, int value)
    {
        this.type = type;
        this.value = value;
    }

    public PromoData(PromoType type, string data)
    {
        this.type = type;
        this.data = data;
    }

}
