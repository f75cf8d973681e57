/*
 * XML shape of the alias list. Each Alias element maps an enterable name to a real promo code, and
 * LoadAlias reads it.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("PromoAlias")]
public class PromoAlias
{
  [XmlElement("Alias", typeof(PromoAliasXML))]
  public PromoAliasXML[] promoAliasList { get; set; }
}

public class PromoAliasXML
{
    [XmlAttribute("name")]
    public string name { get; set; }
    [XmlAttribute("code")]
    public string code { get; set; }
}
