/*
 * Runs the truck cycle at one cargo switch. Each cycle drives the current truck out to local z =
 * 50 and destroys it, then spawns a new truck at z = 50 and slides it to the switch origin. After
 * `delay` seconds it re-enables the switch and broadcasts "SwitchCargo". The new truck is either a
 * type matching an available trailer lot, chosen with the game controller's MatchProbability, or
 * one of three prefabs at random, and it carries a cargo lot child and a CargoTruck pointing back
 * here. OnSwitch, Completed and the tutorial entry start cycles, SetEnable and Locked gate input,
 * and a "Play" message re-enables the switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class SwitchCargo : MonoBehaviour 
{
	public LayerMask layer;

	public Transform transform;
	
	/// <summary>
	/// Seconds a newly arrived truck waits before the switch can be used again and the SwitchCargo
	/// message goes out.
	/// </summary>
	public float delay = 5f;
	
	bool m_switchEnable = true;
	
	/// <summary>
	/// Truck currently parked at the switch. It is null until the first cycle creates one, and that
	/// null is what marks a cycle as the first.
	/// </summary>
	GameObject vehicle;
	
	/// <summary>
	/// Truck prefab names picked by index 0 to 2. Both the random fallback and
	/// CargoTypeExtensions.ToIndex feed this index.
	/// </summary>
	string[] m_shiffleList  = {
"prefab_60020_cargoTruck",
"prefab_60020_cargoTruck_a",
"prefab_60020_cargoTruck_b"
	};
	
	bool m_locked;
	
	MeshRenderer m_renderer;
	UISprite m_sprite;
	
	float m_time;
	
	TrainCargoGameController m_gameController;

	/// <summary>
	/// Incremented once in each instance's Start, so it counts switches started across all
	/// instances.
	/// </summary>
	public static int count = 0;

	void Awake () 
	{
		Messenger.AddListener("Play", OnPlay);
		
		m_gameController = FindObjectOfType(typeof(TrainCargoGameController)) as TrainCargoGameController;
	
		m_renderer = GetComponent<MeshRenderer>();
		m_sprite = GetComponent<UISprite>();
	}	

	void Start () 
	{
		TrainTutorial tutorial = FindObjectOfType(typeof(TrainTutorial)) as TrainTutorial;
		
		// Without a tutorial, or past its Intro stage, the first truck is brought in right away;
		// otherwise no truck is brought in here.
		if (null == tutorial || tutorial.Stage != TrainTutorial.TrainTutorialstage.Intro)
		{
			StartCoroutine("NextSwitch");
		}
		
		count++;
	}

	void OnDestroy ()
	{
		Messenger.RemoveListener("Play", OnPlay);
	}

	public void OnSwitch()
	{
		// Ignored while a cycle runs, because NextSwitch clears m_switchEnable until the truck has
		// arrived and waited, and ignored while locked.
		if (m_switchEnable && !m_locked)
		{	
			StartCoroutine(NextSwitch());
		}
	}

	public void SetEnable(bool e)
	{
		// A lock overrides this: while locked, enable requests change neither the flag, the
		// collider nor the sprite colour.
		if (!m_locked)
		{
			m_switchEnable = e;
			
			collider.enabled = e;
			
			if (m_sprite)
			{
				if (!e)
				{
					m_sprite.color = Color.gray;
				}
				else
				{
					m_sprite.color = Color.white;
				}
			}
		}	
	}

	public void Locked(bool e)
	{
		m_locked = e;
			
		collider.enabled = !e;
			
		if (m_sprite)
		{
			if (e)
			{
				m_sprite.color = Color.gray;
			}
			else
			{
				m_sprite.color = Color.white;
			}
		}	
	}

	public void Completed()
	{
		m_locked = false;
		
		// Stops any running cycle or tutorial coroutine on this component before starting a fresh
		// one, so two coroutines never move the same vehicle.
		StopAllCoroutines();
		
		StartCoroutine(NextSwitch());
	}

	void OnPlay()
	{
		SetEnable(true);
	}

	IEnumerator NextSwitch()
	{
		bool firstTime = false;	
		
		m_switchEnable = false;
		
		if (m_renderer)
		{
			m_renderer.enabled = false;
		}
		
		if (m_sprite)
		{
			m_sprite.enabled = false;
		}
		
		if (null != vehicle)
		{
			// The lot is removed before the truck leaves, so the truck drives off empty.
			Destroy(vehicle.GetComponentInChildren<CargoLot>().gameObject);
			
			m_time = 0f;
			
			// m_time grows by each frame's deltaTime and is the Lerp fraction of the remaining
			// distance, so the truck slows as it nears z = 50. Once m_time reaches 1, Lerp returns
			// the target exactly and the != test ends the loop, after about 60 frames at 60 fps.
			while (vehicle.transform.localPosition != Vector3.forward * 50f)
			{
				m_time += Time.deltaTime;
				
				vehicle.transform.localPosition = Vector3.Lerp ( vehicle.transform.localPosition, Vector3.forward * 50f, m_time);
							
				yield return 0;
			}			
			Destroy(vehicle);
			
			yield return new WaitForSeconds(1f);
		}
		else
		{
			firstTime = true;
		}
		
		CreateCargoTruck();
		
		// CreateTruck parks the truck at the origin; it is moved out to z = 50 so it can drive in.
		vehicle.transform.localPosition = Vector3.forward * 50f;
		
		m_time = 0f;
			
		while (vehicle.transform.localPosition != Vector3.zero)
		{
			m_time += Time.deltaTime;
			
			vehicle.transform.localPosition = Vector3.Lerp ( vehicle.transform.localPosition, Vector3.zero, m_time);
			
			yield return 0;
		}	
		
		yield return new WaitForSeconds(delay);
		
		// After the very first truck, the switch stays disabled and hidden; OnPlay's
		// SetEnable(true) later re-enables input.
		m_switchEnable = !firstTime;
		
		if (m_renderer)
		{
			m_renderer.enabled = !firstTime;
		}
		
		if (m_sprite)
		{
			m_sprite.enabled = !firstTime;
		}	

		Messenger<SwitchCargo>.Broadcast("SwitchCargo", this, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void CreateCargoTruck()
	{
		List<CargoLot> list = CargoController.instance.GetAvailableCargo(CargoTransportType.Trailer);
		
		int index = 0;		
		
		// Matching chance example: with MatchProbability 0.6, a roll of 0.4 picks the type of a
		// random available trailer lot and a roll of 0.7 falls through. The fallback uses the int
		// form of Random.Range, whose upper bound is exclusive, giving 0, 1 or 2.
		if (null != list && list.Count > 0 && null != m_gameController && Random.Range(0f, 1f) <= Mathf.Clamp01(m_gameController.MatchProbability))
		{
			index = CargoTypeExtensions.ToIndex(list[Random.Range(0, list.Count)].type);
			Debug.Log(index);
		}
		else
		{
			index = Random.Range(0, 3);	
		}
		
		CreateTruck(index);
	}

	void CreateTruck(int index)
	{
		vehicle = VehicleFactory.instance.Create(m_shiffleList[index], true);
		
		MeshRenderer[] renderers = vehicle.GetComponentsInChildren<MeshRenderer>();
			
		// The bounds start as a zero-size box at the pivot, so the result always contains the
		// pivot. Renderers whose name contains "shadow" in any case are left out.
		Bounds bounds = new Bounds(vehicle.transform.position, Vector3.zero);
		
		for (int g = 0; g < renderers.Length; ++g)
		{			
			if (renderers[g].name.ToLower().Contains("shadow"))
			{
				continue;
			}

			Bounds lb = renderers[g].bounds;
					
			bounds.Encapsulate(lb);
		}
		
		BoxCollider boxCollider = vehicle.GetComponent<BoxCollider>();
			
		if (boxCollider)
		{			
			boxCollider.size = bounds.size;			
			// Bounds are in world space, so the centre is converted to the truck's local space for
			// the collider.
			boxCollider.center = vehicle.transform.InverseTransformPoint(bounds.center);
		}
						
		GameObject lotObject = CargoFactory.instance.CreateLot();
		
		if (null != lotObject)
		{
			lotObject.transform.parent = vehicle.transform;
			// The lot sits 6 units behind the truck's origin and 1.25 up, turned 180 degrees about
			// the vertical axis.
			lotObject.transform.localPosition = Vector3.forward * -6f + Vector3.up * 1.25f;
			lotObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);			
		}
		
		CargoLot lot = (null != lotObject) ? lotObject.GetComponent<CargoLot>() : null;
		
		if (null != lot)
		{
			// The lot's cargo type comes from the truck prefab's CargoTemplate.
			lot.type = vehicle.GetComponent<CargoTemplate>().type;
			lot.transport = CargoTransportType.Truck;
		}
		
		vehicle.transform.parent = transform;
		vehicle.transform.localPosition = Vector3.zero;
		vehicle.transform.localRotation = Quaternion.identity;

		// The added CargoTruck gets a back reference to this switch.
		CargoTruck cargoTruck = vehicle.AddComponent<CargoTruck>();
		
		cargoTruck.switchCargo = this;
				
	}

	#region TUTORIAL
	public void BeginTutorial(int index)
	{
		StartCoroutine("StartTutorial", index);
	}

	/// <summary>
	/// Same cycle as NextSwitch but with a chosen prefab index. It goes through SetEnable, so
	/// collider and sprite colour follow the switch state, and it sends no SwitchCargo message.
	/// </summary>
	IEnumerator StartTutorial(int index)
	{
		bool firstTime = false;	
		
		m_switchEnable = false;
		
		SetEnable(false);
		
		if (null != vehicle)
		{
			Destroy(vehicle.GetComponentInChildren<CargoLot>().gameObject);
			
			m_time = 0f;
			
			while (vehicle.transform.localPosition != Vector3.forward * 50f)
			{
				m_time += Time.deltaTime;
				
				vehicle.transform.localPosition = Vector3.Lerp ( vehicle.transform.localPosition, Vector3.forward * 50f, m_time);
							
				yield return 0;
			}			
			Destroy(vehicle);
			
			yield return new WaitForSeconds(1f);
		}
		else
		{
			firstTime = true;
		}
		
		CreateTruck(index);
		
		vehicle.transform.localPosition = Vector3.forward * 50f;
		
		m_time = 0f;
			
		while (vehicle.transform.localPosition != Vector3.zero)
		{
			m_time += Time.deltaTime;
			
			vehicle.transform.localPosition = Vector3.Lerp ( vehicle.transform.localPosition, Vector3.zero, m_time);
			
			yield return 0;
		}	
		
		yield return new WaitForSeconds(delay);
		
		m_switchEnable = !firstTime;
		
		SetEnable(!firstTime);
	}
	#endregion
}
