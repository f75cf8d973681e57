/*
 * Serializable record of a figure's gender and its part and accessory names, indexed by
 * MinifigPart and AccessoryType.
 */
using UnityEngine;

[System.Serializable]
public class CustomMinifigData
{
	// defaults (leave alone)
	public const string MALE_ACCESSORY  = "prefab_wigMan02ReddishBrown";
	public const string MALE_HEAD 		= "mat_minifig_60013_catamaranOwner";
	public const string MALE_BODY 		= "mat_minifig_60015_fishermanA";
	public const string MALE_LEGS 		= "mat_minifig_60026_civilianB";
	public const string FEMALE_ACCESSORY = "prefab_wigWoman01DarkBrown";
	public const string FEMALE_HEAD 	= "mat_minifig_60014_boatPassengerFemale";
	public const string FEMALE_BODY 	= "mat_minifig_60001_catOwner";
	public const string FEMALE_LEGS 	= "mat_minifig_60001_catOwner";
	
	public MinifigGender gender;
	public string[] parts = new string[System.Enum.GetValues(typeof(MinifigPart)).Length];
	public string[] accessories = new string[System.Enum.GetValues(typeof(AccessoryType)).Length];

	/// <summary>
	/// The names stay null; Export fills them after using this constructor.
	/// </summary>
	public CustomMinifigData() { }
	
	public CustomMinifigData(MinifigGender _gender)
	{
		gender = _gender;

		// Any gender other than Male gets the female defaults. Only accessory slot 0 is set, and
		// the other slots stay null.
		if(gender == MinifigGender.Male)
		{
			accessories[0] = MALE_ACCESSORY;
			parts[0] = MALE_HEAD;
			parts[1] = MALE_BODY;
			parts[2] = MALE_LEGS;
		}
		else
		{
			accessories[0] = FEMALE_ACCESSORY;
			parts[0] = FEMALE_HEAD;
			parts[1] = FEMALE_BODY;
			parts[2] = FEMALE_LEGS;
		}
	}
	
	/// <summary>
	/// Only accessory slot 0 and the first three parts are compared; any other slots are ignored.
	/// </summary>
	public bool IsDefault()
	{
		if(gender == MinifigGender.Male)
		{
			if(	accessories[0] == MALE_ACCESSORY && 
				parts[0] == MALE_HEAD &&
				parts[1] == MALE_BODY &&
				parts[2] == MALE_LEGS) return true;
		}
		else
		{
			if(	accessories[0] == FEMALE_ACCESSORY && 
				parts[0] == FEMALE_HEAD &&
				parts[1] == FEMALE_BODY &&
				parts[2] == FEMALE_LEGS) return true;
		}
		
		return false;
	}
}
