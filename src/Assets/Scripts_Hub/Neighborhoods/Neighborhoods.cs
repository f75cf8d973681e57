/*
 * Maps XML of the form <NeigborhoodCost><Neighborhood
 * id="...">price</Neighborhood>...</NeigborhoodCost>, where each entry takes its id from the
 * attribute and its integer price from the text content.
 */
using System.Xml.Serialization;

[XmlRootAttribute("NeigborhoodCost")]
public class Neighborhoods
{
    [XmlElementAttribute("Neighborhood", typeof(NeighborhoodData))]
    public NeighborhoodData[] neighborhoods { get; set; }
}

public class NeighborhoodData
{
    [XmlAttributeAttribute("id")]
	public string ID {get; set; }
    
	[XmlTextAttribute(typeof(int))]
	public int Price { get; set; }
}
