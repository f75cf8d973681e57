/*
 * Holds a player's saved progress as an XML-serializable object whose root element is "User": stud
 * totals, unlock flags, building lots, missions, tutorial state, minifigs, vehicles and promos.
 * Dictionary-like data is kept as parallel key and value lists, because XmlSerializer cannot
 * serialize dictionaries. The constructor sets every collection field to an empty or sized
 * instance, so a fresh user has no null collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("User")]
public class UserData 
{
	/// <summary>
	/// XmlSerializer writes public read/write properties such as this one the same way as public
	/// fields.
	/// </summary>
	public int studs {get; set;}
	public int lifetimeStuds {get; set;}

//	-------------------------------------------------------------------------------

	public List<string> neighborhoodKeys;
	/// <summary>
	/// Paired by index with neighborhoodKeys, so both lists must stay the same length and order.
	/// </summary>
	public List<bool>	neighborhoodValues;

// -------------------------------------------------------------------------------

	public List<BuildingItemLot> buildingItemLots;

	public List<string> buildingKeys;
	/// <summary>
	/// Paired by index with buildingKeys and must stay aligned with it.
	/// </summary>
	public List<int>	buildingValues;

// -------------------------------------------------------------------------------

	public List<MissionData> missions;
	public List<MissionData> completed;

	/// <summary>
	/// A new user starts at TutorialStage.Intro, which the constructor sets.
	/// </summary>
	public TutorialStage tutorialStage {get; set;}
	public bool[] minigameTutorial;

	/// <summary>
	/// Sized by the constructor to the number of JobType values, one slot per value.
	/// </summary>
	public int[] wins {get; set;}

	public string lastCompletedJob {get; set;}
	public string lastCompletedLevel {get; set;}
	
// -------------------------------------------------------------------------------

	public List<string> minifigKeys;
	public List<bool>	minifigValues;

	public CustomMinifigData[] customMinifigs;

// -------------------------------------------------------------------------------

	public VehicleCategory[] vehicleCategories;

	public List<LiteVehicle> liteVehicles;

// -------------------------------------------------------------------------------

	public List<string> activePromos;

	public List<string> promoKeys;
	public List<bool>	promoValues;

// -------------------------------------------------------------------------------

	public int score;

	public UserData() {
		studs = 0;
		lifetimeStuds = 0;
		
//      		-------------------------------------------------------------------------------

		neighborhoodKeys = new List<string>();
		neighborhoodValues = new List<bool>();
		
//      		-------------------------------------------------------------------------------

		buildingItemLots = new List<BuildingItemLot>();
		
		buildingKeys = new List<string>();
		buildingValues = new List<int>();
		
//      		-------------------------------------------------------------------------------
		
		missions = new List<MissionData>();
		completed = new List<MissionData>();
		
		tutorialStage = TutorialStage.Intro;
		// Both arrays take their length from the JobType enum, so a JobType with five values gives
		// five slots, and adding a value changes the length.
		minigameTutorial = new bool[Enum.GetValues(typeof(JobType)).Length];
		wins = new int[Enum.GetValues(typeof(JobType)).Length];
		
		// Starts as an empty string rather than null, so the element is written even before any
		// job is completed.
		lastCompletedJob = string.Empty;
		lastCompletedLevel = string.Empty;
		
//      		-------------------------------------------------------------------------------
		
		minifigKeys = new List<string>();
		minifigValues = new List<bool>();
		
		// An empty array rather than null, so callers can loop over it without a null check.
		customMinifigs = new CustomMinifigData[0];
		
//      		-------------------------------------------------------------------------------

		activePromos = new List<string>();
		promoKeys = new List<string>();
		promoValues = new List<bool>();
		
//      		-------------------------------------------------------------------------------
		
		vehicleCategories = new VehicleCategory[Enum.GetValues(typeof(VehicleType)).Length];
		
		liteVehicles = new List<LiteVehicle>();
	}
}
