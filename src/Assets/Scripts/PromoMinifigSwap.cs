/*
 * Dresses a minifig at start with one of two outfits: the alternate one when the PromoController
 * singleton reports promo as active, and the base one otherwise. Each outfit is a material name
 * plus accessory names, which are wrapped into AccessoryData and passed as MinifigData to the
 * MinifigFactory singleton.
 */
using UnityEngine;

public class PromoMinifigSwap : MonoBehaviour
{
	public PromoSpecial promo;
	
	public SkinnedMeshRenderer skinnedRenderer;
	
	public string baseMaterial;
	public string[] baseAccessories;
	
	public string alternateMaterial;
	public string[] alternateAccessories;
	
	void Start()
	{
		if(SingletonBehaviour<PromoController>.instance.IsSpecialPromoActive(promo))
		{
			SetAlternate();
		}
		else{
			SetBase();
		}
	}
	
	void SetBase()
	{
		AccessoryData[] accessories = new AccessoryData[baseAccessories.Length];
		for(int i = 0; i < accessories.Length; i++)
		{
			accessories[i] = new AccessoryData(baseAccessories[i]);
		}
		
		MinifigData data = new MinifigData(baseMaterial, accessories);
		
		// With an Animator present, the factory outfits the whole GameObject. Without one, it
		// works on the single skinnedRenderer under this transform.
		if(null != GetComponent<Animator>())
		{
			SingletonBehaviour<MinifigFactory>.instance.Outfit(gameObject, data);
		}
		else
		{
			SingletonBehaviour<MinifigFactory>.instance.Outfit(transform, new SkinnedMeshRenderer[] { skinnedRenderer }, data);
		}
	}
	
	void SetAlternate()
	{
		// Same steps as SetBase, but reads the alternate material and accessories.
		AccessoryData[] accessories = new AccessoryData[alternateAccessories.Length];
		for(int i = 0; i < accessories.Length; i++)
		{
			accessories[i] = new AccessoryData(alternateAccessories[i]);
		}
		
		MinifigData data = new MinifigData(alternateMaterial, accessories);
		
		if(null != GetComponent<Animator>())
		{
			SingletonBehaviour<MinifigFactory>.instance.Outfit(gameObject, data);
		}
		else
		{
			SingletonBehaviour<MinifigFactory>.instance.Outfit(transform, new SkinnedMeshRenderer[] { skinnedRenderer }, data);
		}
	}
}
