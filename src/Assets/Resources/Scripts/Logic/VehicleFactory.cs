using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>Creates a vehicle from its name.</summary>
public class VehicleFactory : SingletonBehaviour<VehicleFactory>
{
	public GameObject[] prefabs;

	private Dictionary<string, GameObject> m_vehicles = new Dictionary<string, GameObject>();

	/// <summary>
	/// Per vehicle type slot, a list of groups. Each group is a main vehicle followed by its
	/// unlocked customs. Generic vehicles are appended as groups of one.
	/// </summary>
	private List<List<List<string>>> m_shuffleList = new List<List<List<string>>>();
	/// <summary>
	/// Per vehicle type slot, a flat list of generic prefab names, whether locked or not.
	/// </summary>
	private List<List<string>> m_shuffleListGeneric = new List<List<string>>();
	/// <summary>
	/// Trailer names keyed by Vehicle.Type, then by the trailer type's ToIndex.
	/// </summary>
	private Dictionary<Vehicle.Type, List<List<string>>> m_shuffleListTrailers = new Dictionary<Vehicle.Type, List<List<string>>>();

	private VehiclePartController m_vehiclePartController;
	/// <summary>
	/// Each cursor is shared by every type drawn from its pool; the land and rail trailer methods
	/// share one cursor.
	/// </summary>
	private int m_shuffleListGenericIndex = 0;
	private int m_shuffleListTrailersIndex = 0;
	private int m_shuffleListIndex = 0;


	/// <summary>
	/// Registers the prefab name under every TrainType flag set on its TrainsTemplate.
	/// </summary>
	void SetRailTrailers(GameObject vehicle)
	{
		if (vehicle == null || string.IsNullOrEmpty(this.name))
		{
			return;
		}
		TrainsTemplate template = vehicle.GetComponent<TrainsTemplate>();
		if (template)
		{
			foreach (TrainType enumValue in Enum.GetValues(typeof(TrainType)))
			{
				if (FlagsHelper.IsSet(enumValue, template.type) == true)
				{
					if (m_shuffleListTrailers.ContainsKey(Vehicle.Type.RailTrailer) == false)
					{
						m_shuffleListTrailers.Add(Vehicle.Type.RailTrailer, new List<List<string>>());
					}
					// When the table is too short, one empty list per enum value is appended, so
					// the first flag seen builds the whole table.
					if (m_shuffleListTrailers[Vehicle.Type.RailTrailer].Count == 0
						|| m_shuffleListTrailers[Vehicle.Type.RailTrailer].Count <= enumValue.ToIndex())
					{
						for (int i = 0; i < Enum.GetValues(typeof(TrainType)).Length; ++i)
						{
							m_shuffleListTrailers[Vehicle.Type.RailTrailer].Add(new List<String>());
						}
					}
					// Skips names already listed, so a prefab seen twice is not weighted twice.
					if (m_shuffleListTrailers[Vehicle.Type.RailTrailer][enumValue.ToIndex()].Contains(vehicle.name) == false)
					{
						m_shuffleListTrailers[Vehicle.Type.RailTrailer][enumValue.ToIndex()].Add(vehicle.name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as SetRailTrailers, but for LandTrailerTemplate flags.
	/// </summary>
	void SetLandTrailers(GameObject vehicle)
	{
		if (vehicle == null || string.IsNullOrEmpty(this.name))
		{
			return;
		}
		LandTrailerTemplate template = vehicle.GetComponent<LandTrailerTemplate>();
		if (template)
		{
			foreach (LandTrailerType enumValue in Enum.GetValues(typeof(LandTrailerType)))
			{
				if (FlagsHelper.IsSet(enumValue, template.type) == true)
				{
					if (m_shuffleListTrailers.ContainsKey(Vehicle.Type.LandTrailer) == false)
					{
						m_shuffleListTrailers.Add(Vehicle.Type.LandTrailer, new List<List<string>>());
					}
					if (m_shuffleListTrailers[Vehicle.Type.LandTrailer].Count == 0
						|| m_shuffleListTrailers[Vehicle.Type.LandTrailer].Count <= enumValue.ToIndex())
					{
						for (int i = 0; i < Enum.GetValues(typeof(LandTrailerType)).Length; ++i)
						{
							m_shuffleListTrailers[Vehicle.Type.LandTrailer].Add(new List<String>());
						}
					}
					if (m_shuffleListTrailers[Vehicle.Type.LandTrailer][enumValue.ToIndex()].Contains(vehicle.name) == false)
					{
						m_shuffleListTrailers[Vehicle.Type.LandTrailer][enumValue.ToIndex()].Add(vehicle.name);
					}
				}
			}
		}
	}


	protected override void Awake()
	{
		base.Awake();
		// VehiclePartController.instance must already exist here, because its categories are read
		// during this Awake.
		m_vehiclePartController = VehiclePartController.instance;
		VehicleCategory[] categories = m_vehiclePartController.GetVehicleCategories();

		if (prefabs != null)
		{
			// The switches below write to fixed slots 0, 1, 2, 4 and 6, which must match the
			// (int)type used by the Create methods.
			for (int i = 0; i < Enum.GetValues(typeof(Vehicle.Type)).Length; ++i)
			{
				m_shuffleList.Add(new List<List<string>>());
				m_shuffleListGeneric.Add(new List<string>());
			}

			//get prefab vehicle type (from component vehicle)
			for (int i = 0; i < prefabs.Length; ++i)
			{
				// A prefab without a Vehicle component counts as Land.
				Vehicle.Type type = Vehicle.Type.Land;
				Vehicle component = prefabs[i].GetComponent<Vehicle>();
				if (null != component)
				{
					type = component.type;
				}

				//register vehicle prefab
				m_vehicles.Add(prefabs[i].name, prefabs[i]);

				//register shuffle lists (all, not only unlocked) for generic random
				if (m_vehiclePartController.IsGeneric(prefabs[i].name))
				{
					switch (type)
					{
						case Vehicle.Type.Land:
							m_shuffleListGeneric[0].Add(prefabs[i].name);
							break;

						case Vehicle.Type.Fly:
							m_shuffleListGeneric[1].Add(prefabs[i].name);
							break;

						case Vehicle.Type.Water:
							m_shuffleListGeneric[2].Add(prefabs[i].name);
							break;

						case Vehicle.Type.Rail:
							m_shuffleListGeneric[4].Add(prefabs[i].name);
							break;

						case Vehicle.Type.Snow:
							m_shuffleListGeneric[6].Add(prefabs[i].name);
							break;

						case Vehicle.Type.LandTrailer:
							SetLandTrailers(prefabs[i]);
							break;

						case Vehicle.Type.RailTrailer:
							SetRailTrailers(prefabs[i]);
							break;

						default:
							break;
					}
				}
			}

			//setup unlocked all vehicles categories for random type
			for (int i = 0; i < categories.Length; ++i)
			{
				if (categories[i] != null)
				{
					for (int j = 0; j < categories[i].vehicles.Count; ++j)
					{
						VehicleData vehicle = categories[i].vehicles[j];

						// Only unlocked vehicles that have a prefab join the random pools; trailer
						// types are left out here.
						if (m_vehicles.ContainsKey(vehicle.name)
							&& m_vehiclePartController.IsUnlocked(vehicle.name))
						{
							Vehicle.Type type = Vehicle.Type.Land;
							Vehicle component = m_vehicles[vehicle.name].GetComponent<Vehicle>();
							if (null != component)
							{
								type = component.type;
							}

							switch (type)
							{
								case Vehicle.Type.Land:
									m_shuffleList[0].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Fly:
									m_shuffleList[1].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Water:
									m_shuffleList[2].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Rail:
									m_shuffleList[4].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Snow:
									m_shuffleList[6].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.LandTrailer:
									break;

								case Vehicle.Type.RailTrailer:
									break;

								default:
									break;
							}
						}
					}

					//each promotion is a list of one
					for (int j = 0; j < categories[i].promotions.Count; ++j)
					{
						VehicleData vehicle = categories[i].promotions[j];

						if (m_vehicles.ContainsKey(vehicle.name)
							&& m_vehiclePartController.IsUnlocked(vehicle.name))
						{
							Vehicle.Type type = Vehicle.Type.Land;
							Vehicle component = m_vehicles[vehicle.name].GetComponent<Vehicle>();
							if (null != component)
							{
								type = component.type;
							}

							switch (type)
							{
								case Vehicle.Type.Land:
									m_shuffleList[0].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Fly:
									m_shuffleList[1].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Water:
									m_shuffleList[2].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Rail:
									m_shuffleList[4].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.Snow:
									m_shuffleList[6].Add(SetVehicles(vehicle));
									break;

								case Vehicle.Type.LandTrailer:
									break;

								case Vehicle.Type.RailTrailer:
									break;

								default:
									break;
							}
						}
					}
				}
			}

			//build generic shuffle list
			//add single vehicles over prefab generic ones
			for (int i = 0; i < m_shuffleListGeneric.Count; ++i)
			{
				// Added after the category groups, so CreateRandom and
				// CreateEachUnlockedVehicleOneTime can also return generic vehicles.
				for (int j = 0; j < m_shuffleListGeneric[i].Count; ++j)
				{
					List<string> list = new List<string>();
					list.Add(m_shuffleListGeneric[i][j]);
					m_shuffleList[i].Add(list);
				}
			}
		}
		else
		{
			// With no prefabs, the Create methods must not be called.
			// GetVehicleDecorationReferences checks for these nulls.
			m_vehicles = null;
			m_shuffleList = null;
			m_shuffleListGeneric = null;
		}

		//not needed
		prefabs = null;
	}

	private List<string> SetVehicles(VehicleData vehicle)
	{
		List<string> list = new List<string>();

		//first wehicle is the main one
		list.Add(vehicle.name);

		// Customs that are locked or have no prefab are left out, so a group may hold only the
		// main vehicle.
		VehicleCustom[] customs = vehicle.customs.ToArray();
		foreach (VehicleCustom custom in customs)
		{
			//second is the main vehicle with a custom trailer on top if any
			//then the customs following in the array its the variants equipped on top of the vehicle
			if (m_vehicles.ContainsKey(custom.name)
				&& m_vehiclePartController.IsUnlocked(custom.name))
			{
				list.Add(custom.name);
			}
		}
		return list;
	}

	/// <summary>Create a vehicle by its name.</summary>
	/// <returns>The created vehicle.</returns>
	/// <param name="_name">The vehicle name.</param>
	/// <param name="driver">If set to <c>true</c> driver.</param>
	public GameObject Create(string _name, bool driver = true)
	{
		//create prefab
		if (m_vehicles.ContainsKey(_name))
		{
			// Spawned at the origin; the caller places it.
			GameObject gameObject = Instantiate(m_vehicles[_name], Vector3.zero, Quaternion.identity) as GameObject;

			//remove driver
			if (driver == false)
			{
				Transform driverTransform = gameObject.transform.FindChild("driver");
				if (null != driverTransform)
				{
					Destroy(driverTransform.gameObject);
				}
				driverTransform = gameObject.transform.FindChild("pilot");
				if (null != driverTransform)
				{
					Destroy(driverTransform.gameObject);
				}
				driverTransform = gameObject.transform.FindChild("passenger");
				if (null != driverTransform)
				{
					Destroy(driverTransform.gameObject);
				}
				driverTransform = gameObject.transform.FindChild("prisoner");
				if (null != driverTransform)
				{
					Destroy(driverTransform.gameObject);
				}
			}

			//remove "clone" in name
			gameObject.name = _name;

			return gameObject;
		}
		// An unknown name returns null; the batch methods below skip nulls.
		Debug.LogError("VehicleFactory: Missing vehicle '" + _name + "'");

		return null;
	}

	/// <summary>Creates the types of random vehicles.</summary>
	/// <param name="type">The vehicle type.</param>
	/// <param name="driver">Keep the driver.</param>
	public GameObject[] CreateEachUnlockedVehicleOneTime(Vehicle.Type type, bool driver = true)
	{
		// One random member from each group of the type, so the result size equals the number of
		// groups, less failed creations.
		return CreateEachVehicle(m_shuffleList[(int)(type)], driver);
	}

	/// <summary>Creates random land trailers from the pool.</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	public GameObject[] CreateLandTrailers(int count, Vehicle.Type type, LandTrailerType trailerType)
	{
		// The type must have been registered in Awake, or the dictionary lookup throws.
		return CreateFromShuffleList(count, ref m_shuffleListTrailersIndex, m_shuffleListTrailers[type][trailerType.ToIndex()], false);
	}

	/// <summary>Creates random rail trailers from the pool.</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	public GameObject[] CreateRailTrailers(int count, Vehicle.Type type, TrainType trainType)
	{
		return CreateFromShuffleList(count, ref m_shuffleListTrailersIndex, m_shuffleListTrailers[type][trainType.ToIndex()], false);
	}

	/// <summary>Creates the types of random vehicles.</summary>
	/// <param name="type">The vehicle type.</param>
	/// <param name="driver">Keep the driver.</param>
	public GameObject[] CreateRandom(Vehicle.Type type, bool driver = true)
	{
		return CreateEachVehicle(m_shuffleList[(int)(type)], driver);
	}

	/// <summary>Creates random vehicles from the pool.</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	public GameObject[] CreateRandom(int count, Vehicle.Type type, bool driver = true)
	{
		return CreateFromShuffleList(count, ref m_shuffleListIndex, m_shuffleList[(int)(type)], driver);
	}

	/// <summary>Creates generic vehicles from the pool.</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	public GameObject[] CreateGenericRandom(int count, Vehicle.Type type, bool driver = true)
	{
		// Flat generic list, so customs are never produced here.
		return CreateFromShuffleList(count, ref m_shuffleListGenericIndex, m_shuffleListGeneric[(int)(type)], driver);
	}

	/// <summary>Creates random vehicles from the list</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	private GameObject[] CreateFromShuffleList(int count, ref int index, List<List<string>> list, bool driver)
	{
		// An empty list returns at once; otherwise count would never drop and the loop would not
		// end.
		if (list.Count <= 0)
		{
			return new GameObject[0];
		}

		List<GameObject> gameObjects = new List<GameObject>();
		while (count > 0)
		{
			while (index < list.Count)
			{
				if (count <= 0)
				{
					break;
				}

				for (int i = 0; i < list[index].Count; ++i)
				{
					if (count <= 0)
					{
						break;
					}
					GameObject gameObject = Create(list[index][i], driver);
					if (null != gameObject)
					{
						gameObjects.Add(gameObject);
					}
					// Decremented even when Create fails, so fewer than count objects can come
					// back.
					--count;
				}

				// A group cut short by count still advances the cursor.
				++index;
			}

			// This also runs when count runs out, so each call returns with index at 0 and the
			// list freshly shuffled. A count of zero or less returns an empty array without
			// shuffling.
			index = 0;
			list.Shuffle();
		}

		return gameObjects.ToArray();
	}

	/// <summary>Creates random vehicles from the list</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	private GameObject[] CreateFromShuffleList(int count, ref int index, List<string> list, bool driver)
	{
		// An empty list returns at once so the loop below can end.
		if (list.Count <= 0)
		{
			return new GameObject[0];
		}

		List<GameObject> gameObjects = new List<GameObject>();
		while (count > 0)
		{
			while (index < list.Count)
			{
				GameObject gameObject = Create(list[index], driver);
				if (null != gameObject)
				{
					gameObjects.Add(gameObject);
				}
				--count;

				++index;
				if (count <= 0)
				{
					break;
				}
			}

			// This also runs when count runs out, so each call returns with index at 0 and the
			// list reshuffled.
			index = 0;
			list.Shuffle();
		}

		return gameObjects.ToArray();
	}

	/// <summary>Creates random vehicles from the list</summary>
	/// <returns>The vehicles.</returns>
	/// <param name="count">The number of vehicles to create.</param>
	/// <param name="type">The type of vehicle.</param>
	private GameObject[] CreateEachVehicle(List<List<string>> list, bool driver)
	{
		if (list.Count <= 0)
		{
			return new GameObject[0];
		}

		List<GameObject> gameObjects = new List<GameObject>();
		for (int i = 0; i < list.Count; ++i)
		{
			// Random.Range with ints excludes the upper bound. Each group holds at least its main
			// vehicle, so index 0 is always valid.
			int index = Random.Range(0, list[i].Count);
			GameObject gameObject = Create(list[i][index], driver);
			if (null != gameObject)
			{
				gameObjects.Add(gameObject);
			}
		}

		return gameObjects.ToArray();
	}

	/// <summary>Gets all vehicles references for item props creation in the level.</summary>
	/// <returns>The references (prefab).</returns>
	public List<GameObject> GetVehicleDecorationReferences()
	{
		List<GameObject> list = new List<GameObject>();

		//get categories from data
		VehicleCategory[] categories = VehiclePartController.instance.GetVehicleCategories();

		//loop through all vehicles browse by category
		for (int i = 0; i < categories.Length; ++i)
		{
			if (categories[i] == null || m_vehicles == null)
			{
				continue;
			}
			for (int j = 0; j < categories[i].vehicles.Count; ++j)
			{
				VehicleData vehicle = categories[i].vehicles[j];

				if (m_vehicles.ContainsKey(vehicle.name) == false)
				{
					Debug.LogWarning("could not find vehicle " + vehicle.name);
					continue;
				}
				if (vehicle.unlocked == false)
				{
					continue;
				}

				//access the vehicle object model
				if (null != (m_vehicles[vehicle.name].GetComponent<ItemProp>()))
				{
					list.Add(m_vehicles[vehicle.name]);
				}

				for (int k = 0; k < vehicle.customs.Count; ++k)
				{
					if (vehicle.customs[k].unlocked == false)
					{
						continue;
					}

					//access the vehicle object model
					if (null != (m_vehicles[vehicle.customs[k].name].GetComponent<ItemProp>()))
					{
						list.Add(m_vehicles[vehicle.customs[k].name]);
					}
				}
			}

			//assume no customs for promotions for instance
			for (int j = 0; j < categories[i].promotions.Count; ++j)
			{
				VehicleData promotion = categories[i].promotions[j];

				if (m_vehicles.ContainsKey(promotion.name) == false)
				{
					Debug.LogWarning("could not find vehicle " + promotion.name);
					continue;
				}
				if (promotion.unlocked == false)
				{
					continue;
				}

				//access the vehicle object model
				if (null != (m_vehicles[promotion.name].GetComponent<ItemProp>()))
				{
					list.Add(m_vehicles[promotion.name]);
				}

				for (int k = 0; k < promotion.customs.Count; ++k)
				{
					if (promotion.customs[k].unlocked == false)
					{
						continue;
					}

					//access the vehicle object model
					if (null != (m_vehicles[promotion.customs[k].name].GetComponent<ItemProp>()))
					{
						list.Add(m_vehicles[promotion.customs[k].name]);
					}
				}
			}
		}

		// Generic prefabs are added without an ItemProp or unlock check. A prefab that is also in
		// a category can appear twice.
		if (m_shuffleListGeneric != null)
		{
			//get generic vehicles names per types
			for (int i = 0; i < m_shuffleListGeneric.Count; ++i)
			{
				for (int j = 0; j < m_shuffleListGeneric[i].Count; ++j)
				{
					list.Add(m_vehicles[m_shuffleListGeneric[i][j]]);
				}
			}
		}

		return list;
	}
}
