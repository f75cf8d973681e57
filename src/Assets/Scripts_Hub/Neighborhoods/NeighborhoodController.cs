/*
 * A singleton that, at Awake, loads neighborhood prices from an XML text asset and collects every
 * Neighborhood in the scene; lite builds load their price asset from Resources instead. It answers
 * price lookups, purchases and whether a job type is available. Neighborhoods created after Awake
 * are not in m_neighborhoods.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml.Serialization;

using System.IO;

public class NeighborhoodController : SingletonBehaviour<NeighborhoodController>
{
	public TextAsset asset;
	
	Neighborhood[] m_neighborhoods;
	private Dictionary<string, int> m_prices = new Dictionary<string, int>();
	
	protected override void Awake()
	{
		base.Awake();
		
        if ( GameController.isLite() )
        {
            asset =  Resources.Load("GameData/NeighborhoodCost_lite", typeof(TextAsset)) as TextAsset;
        }
        m_prices = Load(asset);
		m_neighborhoods = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
	}
	
	public bool IsJobTypeAvailable(JobType type)
	{
		foreach(Neighborhood neighborhood in m_neighborhoods)
		{
			if (neighborhood.unlocked)
			{	
				JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
				// Returns true as soon as any unlocked neighborhood's dispatcher has a job of this
				// type.
				if (dispatcher && (dispatcher.GetCountForType(type) > 0))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public int GetPrice(string id)
	{
		if(m_prices != null && m_prices.ContainsKey(id))
		{
			return m_prices[id];
		}
		
		// An unknown id or a missing asset gives a price of 0.
		return 0;
	}
	
	public bool PurchaseNeighborhood(string id)
	{
		int price = GetPrice(id);
		// Studs are checked before they are taken, so a failed purchase leaves the balance
		// unchanged.
		if(SingletonBehaviour<User>.instance.HasStuds(price))
		{
			SingletonBehaviour<User>.instance.RemoveStuds(price);
			return true;
		}
		return false;
	}
	
	public static Dictionary<string, int> Load(TextAsset asset)
	{
        if (null != asset)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
            {
				XmlRootAttribute root = new XmlRootAttribute();
				// This name must match the XmlRoot on Neighborhoods. Bad XML makes Deserialize
				// throw, and a repeated id makes Add throw.
				root.ElementName = "NeigborhoodCost";
				root.IsNullable = true;
				
                XmlSerializer xs = new XmlSerializer(typeof(Neighborhoods), root);
				Neighborhoods wrapper = (Neighborhoods)xs.Deserialize(reader);
				Dictionary<string, int> map = new Dictionary<string, int>();
				foreach(NeighborhoodData data in wrapper.neighborhoods)
				{
					map.Add(data.ID, data.Price);
				}
				
                return map;
            }
        }
        // Without an asset the result is null, which GetPrice treats as having no prices.
        return null;
	}
}
