/*
 * Runs a step-by-step cargo tutorial. SetStage stores the stage and starts that stage's coroutine
 * through ProgressTutorial. Stages move forward from outside: the "Play" message jumps to
 * LoadCargo, "CompleteCargo" and a matching "SwitchCargo" message step forward by one, and the
 * public Complete methods set a fixed stage. Each stage coroutine turns off the colliders of all
 * cargo except the cargo the player should use, and highlights the targets through
 * TutorialController. LoadCargo fills m_trailerCargo and m_truckCargo, and UnloadCargo,
 * SwitchCargo and Reset read those lists, so LoadCargo must run before them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainTutorial : MonoBehaviour {
	/// <summary>
	/// The order matters because NextStep adds one to the enum value, so LoadCargo (2) becomes
	/// UnloadCargo (3), and Complete must stay last.
	/// </summary>
	public enum TrainTutorialstage{Intro, Initialize, LoadCargo, UnloadCargo, SwitchCargo, Reset, Complete}
	TrainTutorialstage m_stage;
	public TrainTutorialstage Stage { get { return m_stage; } }
	// Intro
	// Initialize
	List<CargoLot> m_trailerCargo;
	/// <summary>
	/// LoadCargo fills both lists, and later stages reuse them without fetching them again. Reset
	/// is the one exception and re-fetches the truck list.
	/// </summary>
	List<CargoLot> m_truckCargo;
	// LoadCargo
	// UnloadCargo
	// SwitchCargo
	SwitchCargo m_currentSwitch;
	// Reset

	public JobType job;

	/// <summary>
	/// These listeners last for the whole life of the object and are removed in OnDestroy.
	/// </summary>
	void Awake() {
		Messenger.AddListener("CompleteCargo", NextStep);
		Messenger<GameObject>.AddListener("Transport", HighLightTranspoter);
		Messenger.AddListener("Play", CompleteInitializeTutorial);

	}
	void OnDestroy() {
		Messenger.RemoveListener("CompleteCargo", NextStep);
		Messenger<GameObject>.RemoveListener("Transport", HighLightTranspoter);
		Messenger.RemoveListener("Play", CompleteInitializeTutorial);
	}
	IEnumerator Start() {
		// The first stage starts only after 0.1 seconds of scaled game time.
		yield return new WaitForSeconds(0.1f);
		SetStage(TrainTutorialstage.Initialize);
	}

	/// <summary>
	/// Once the stage is Complete, NextStep does nothing, which keeps the cast from going past the
	/// last enum value.
	/// </summary>
	void NextStep() {
		if(m_stage != TrainTutorialstage.Complete) {
			SetStage((TrainTutorialstage)((int)m_stage+1));
		}
	}

	void HighLightTranspoter(GameObject obj) {
		if(m_stage != TrainTutorialstage.Complete) {
			SingletonBehaviour<TutorialController>.instance.HighlightObject(obj);
		}
	}

	/// <summary>
	/// Intro and Initialize both run Initialize. Complete falls to the default case, so setting it
	/// starts no coroutine.
	/// </summary>
	void ProgressTutorial() {
		switch(m_stage) {
		case TrainTutorialstage.Intro:
			StartCoroutine(Initialize());
			break;
		case TrainTutorialstage.Initialize:
			StartCoroutine(Initialize());
			break;
		case TrainTutorialstage.LoadCargo:
			StartCoroutine(LoadCargo());
			break;
		case TrainTutorialstage.UnloadCargo:
			StartCoroutine(UnloadCargo());
			break;
		case TrainTutorialstage.SwitchCargo:
			StartCoroutine(SwitchCargo());
			break;
		case TrainTutorialstage.Reset:
			StartCoroutine(Reset());
			break;
		default:
			break;
		}
	}

	void SetStage(TrainTutorialstage stage) {
		m_stage = stage;
		Debug.Log("Tuto: "+m_stage);
		ProgressTutorial();
	}

	/// <summary>
	/// Non-green trailer cargo is retyped to Yellow before its cargo is created. Green keeps its
	/// type and is created with true.
	/// </summary>
	IEnumerator Initialize() {
		(Camera.main.GetComponent<OverlayBlocker>()).enabled = true;
		List<CargoLot> trailerCargo = SingletonBehaviour<CargoController>.instance.GetAvailableCargo(CargoTransportType.Trailer);
		for(int i = 0; i < trailerCargo.Count; i++) {
			if(trailerCargo[i].type == CargoType.Green) {
				trailerCargo[i].CreateCargo(true);
			}
			else {
				trailerCargo[i].type = CargoType.Yellow;
				trailerCargo[i].CreateCargo(false);
			}
		}
		// Each switch gets its index, and its child cargo gets the type 1 << i. Cargo at an even
		// index is created with false and cargo at an odd index with true. For example, i = 2
		// gives type value 4 and CreateCargo(false).
		SwitchCargo[] switchCargo = FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[];
		for(int i = 0; i < switchCargo.Length; i++) {
			switchCargo[i].BeginTutorial(i);
			CargoLot cargo = switchCargo[i].transform.GetComponentInChildren<CargoLot>();
			if(cargo != null) {
				cargo.type = (CargoType)(1 << i);
				cargo.CreateCargo(i % 2 == 0 ? false : true);
			}
		}
		yield return 0;

	}
	/// <summary>
	/// Driven by the "Play" message. It skips straight to LoadCargo, whatever the current stage is,
	/// unless the tutorial has already finished.
	/// </summary>
	public void CompleteInitializeTutorial() {
		if(m_stage != TrainTutorialstage.Complete) {
			SetStage(TrainTutorialstage.LoadCargo);
		}
	}
	IEnumerator LoadCargo() {
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;
		if(timer) {
			// The timer stops here and is started again at the end of Reset.
			timer.SendMessage("StopTimer", SendMessageOptions.DontRequireReceiver);
		}

		yield return new WaitForEndOfFrame();
		SwitchCargo[] switchCargo = FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[];
		for(int i = 0; i < switchCargo.Length; i++) {
			switchCargo[i].SetEnable(false);
		}
		m_trailerCargo = SingletonBehaviour<CargoController>.instance.GetAvailableCargo(CargoTransportType.Trailer);
		m_truckCargo = SingletonBehaviour<CargoController>.instance.GetAvailableCargo(CargoTransportType.Truck);
		// Slot 0 holds the trailer cargo and slot 1 holds the truck that owns the cargo (the
		// cargo's parent). A slot stays null if nothing matches.
		GameObject[] objs = new GameObject[2];
		bool found = false;
		for(int i = 0; i < m_trailerCargo.Count; i++) {
			// Only the first green trailer cargo is kept. Every other trailer cargo, extra greens
			// included, has its collider turned off. The kept one's collider is left as it was.
			if(m_trailerCargo[i].type == CargoType.Green && !found) {
				objs[0] = m_trailerCargo[i].gameObject;
				found = true;
			}
			else {
				m_trailerCargo[i].gameObject.collider.enabled = false;
			}
		}
		for(int i = 0; i < m_truckCargo.Count; i++) {
			// Each green truck cargo writes slot 1 in turn, so the last one found is highlighted.
			// Non-green truck cargo loses its collider.
			if(m_truckCargo[i].type == CargoType.Green) {
				objs[1] = m_truckCargo[i].transform.parent.gameObject;
			}
			else {
				m_truckCargo[i].gameObject.collider.enabled = false;
			}
		}
		SingletonBehaviour<TutorialController>.instance.HighlightObjects(objs);
		yield return 0;
	}
	public void CompleteLoadCargoTutorial() {
		SetStage(TrainTutorialstage.UnloadCargo);
	}
	IEnumerator UnloadCargo() {
		SwitchCargo[] switchCargo = FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[];
		for(int i = 0; i < switchCargo.Length; i++) {
			switchCargo[i].SetEnable(false);
		}
		GameObject[] objs = new GameObject[2];
		bool found = false;
		// The first yellow cargo in each list gets its collider turned back on and is highlighted.
		// All other cargo in both lists is turned off.
		for(int i = 0; i < m_trailerCargo.Count; i++) {
			if(m_trailerCargo[i].type == CargoType.Yellow && !found) {
				objs[0] = m_trailerCargo[i].gameObject;
				m_trailerCargo[i].gameObject.collider.enabled = true;
				found = true;
			}
			else {
				m_trailerCargo[i].gameObject.collider.enabled = false;
			}
		}
		found = false;
		for(int i = 0; i < m_truckCargo.Count; i++) {
			if(m_truckCargo[i].type == CargoType.Yellow && !found) {
				objs[1] = m_truckCargo[i].transform.parent.gameObject;
				m_truckCargo[i].gameObject.collider.enabled = true;
				found = true;
			}
			else {
				m_truckCargo[i].gameObject.collider.enabled = false;
			}
		}
		SingletonBehaviour<TutorialController>.instance.HighlightObjects(objs);
		yield return 0;

	}
	public void CompleteUnloadCargoTutorial() {
		SetStage(TrainTutorialstage.SwitchCargo);
	}	
	IEnumerator SwitchCargo() {
		SwitchCargo[] switchCargo = FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[];
		for(int i = 0; i < switchCargo.Length; i++) {
			switchCargo[i].SetEnable(false);
		}
		// Trailer cargo is all made inert. For blue truck cargo, the parent truck's own switch is
		// enabled and stored in m_currentSwitch, so that OnSwitch will accept only that switch.
		// Every truck cargo collider ends up off, including the blue ones.
		GameObject obj = null;
		for(int i = 0; i < m_trailerCargo.Count; i++) {
			m_trailerCargo[i].gameObject.collider.enabled = false;
		}
		bool found = false;
		for(int i = 0; i < m_truckCargo.Count; i++) {
			if(m_truckCargo[i].type == CargoType.Blue && !found) {
				obj = m_truckCargo[i].transform.parent.gameObject;
				CargoTruck cargoTruck = m_truckCargo[i].gameObject.GetComponentInParents<CargoTruck>();
				Debug.Log("cargoTruck: "+cargoTruck);
				if(cargoTruck){
					m_currentSwitch = cargoTruck.switchCargo;
					cargoTruck.switchCargo.SetEnable(true);
				}
			}
			m_truckCargo[i].gameObject.collider.enabled = false;
		}
		SingletonBehaviour<TutorialController>.instance.HighlightObject(obj);
		yield return 0;
		// Subscribed one frame after entering the stage and removed at the start of Reset.
		Messenger<SwitchCargo>.AddListener("SwitchCargo", OnSwitch);
	}
	public void CompleteSwitchCargoTutorial() {
		SetStage(TrainTutorialstage.Reset);
	}	
	IEnumerator Reset() {
		Messenger<SwitchCargo>.RemoveListener("SwitchCargo", OnSwitch);
		Debug.Log("Complete tuto");
		SwitchCargo[] switchCargo = FindObjectsOfType(typeof(SwitchCargo)) as SwitchCargo[];
		for(int i = 0; i < switchCargo.Length; i++) {
			switchCargo[i].SetEnable(true);
		}
		// The truck list is fetched again before colliders are turned back on, and null entries
		// are skipped.
		m_truckCargo = SingletonBehaviour<CargoController>.instance.GetAvailableCargo(CargoTransportType.Truck);
		for(int i = 0; i < m_truckCargo.Count; i++) {
			if(m_truckCargo[i] != null) {
				m_truckCargo[i].gameObject.collider.enabled = true;
			}
		}
		for(int i = 0; i < m_trailerCargo.Count; i++) {
			m_trailerCargo[i].gameObject.collider.enabled = true;
		}
		(Camera.main.GetComponent<OverlayBlocker>()).enabled = false;
		yield return 0;
		// Setting Complete starts no coroutine, so this coroutine carries on and restarts the
		// timer after the tutorial is marked finished.
		CompleteResetTutorial();
		GameTimer timer = FindObjectOfType(typeof(GameTimer)) as GameTimer;

		if(timer) {
			timer.SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void CompleteResetTutorial() {
		SetStage(TrainTutorialstage.Complete);
	}

	public void OnSwitch(SwitchCargo cargo) {
		// Only the switch enabled during the SwitchCargo stage advances the tutorial, which moves
		// it to Reset.
		if(m_currentSwitch != null && m_currentSwitch == cargo) {
			NextStep();
		}
	}
}
