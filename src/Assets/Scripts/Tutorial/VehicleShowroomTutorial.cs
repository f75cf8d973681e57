/*
 * Walks the player through the garage showroom as a four-step state machine. Next advances
 * m_stage, and ProgressTutorial starts the coroutine for the new step. Awake unlocks the tutorial
 * police car and selects it in the user's garage data, and Start selects it in the garage UI.
 * Intro locks the UI and waits for the car to be rotated, Rotate reopens one garage arrow, Unloked
 * points at the decals, and Completed re-enables the play button and reports completion. The later
 * steps are triggered by UIButtonMessage components added at runtime that call Next on this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleShowroomTutorial : MonoBehaviour
{
	public const int TUT_VEHICLE_CATEGORY = 0;
	public const string TUT_VEHICLE = "prefab_60042_policeCar";

	VehicleShowroom m_stage;

	UIGarage m_uiGarage;

	/// <summary>
	/// Unlocking and selecting happen in Awake so that the user's garage data already names the
	/// tutorial vehicle when Start sends the UI selection messages.
	/// </summary>
	void Awake()
	{
		m_uiGarage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		SingletonBehaviour<VehiclePartController>.instance.UnlockVehicle(TUT_VEHICLE, TUT_VEHICLE_CATEGORY);
		SingletonBehaviour<User>.instance.garage.category = VehicleType.Police;
		SingletonBehaviour<User>.instance.garage.vehicle = TUT_VEHICLE;
	}

	void Start()
	{
		// With DontRequireReceiver, a garage UI that has no matching handler ignores the message.
		m_uiGarage.SendMessage("OnSelectIcon", TUT_VEHICLE, SendMessageOptions.DontRequireReceiver);
		m_uiGarage.SendMessage("OnSelectVehicle", TUT_VEHICLE, SendMessageOptions.DontRequireReceiver);

		// m_stage is not set before this call, so it holds the enum's default value.
		ProgressTutorial();
	}
	
	IEnumerator Intro()
	{
		yield return new WaitForEndOfFrame();
		
		// ADD MONEY IF NECESSARY
		if(SingletonBehaviour<User>.instance.HasStuds(SingletonBehaviour<VehiclePartController>.instance.GetCustomizationCost(TUT_VEHICLE, 1)) == false)
			SingletonBehaviour<User>.instance.AddStuds(SingletonBehaviour<VehiclePartController>.instance.GetCustomizationCost(TUT_VEHICLE, 1));
		
		// DISABLE PLAY BUTTON
		LoadLevelOnClick level = FindObjectOfType(typeof(LoadLevelOnClick)) as LoadLevelOnClick;
		// The play button stays disabled and greyed until Completed turns it back on.
		if(level)
		{
			level.collider.enabled = false;
			UISprite[] sprites = level.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprite in sprites)
				sprite.color = Color.gray;
		}
		
		// USE TUTORIAL VEHICLE
		UIGarage garage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		if(garage)
		{
			garage.BroadcastMessage("SetColor", Color.gray);
			garage.SetCategorySolo(TUT_VEHICLE_CATEGORY);
			garage.SetSolo(TUT_VEHICLE);

			Transform buttonRight = garage.transform.Find("Camera/Panel/Anchor - Bottom/UIVehicles/Animation/UIPanel (Foreground)/Foreground/UIButton (Right)");
			Transform buttonLeft = garage.transform.Find("Camera/Panel/Anchor - Bottom/UIVehicles/Animation/UIPanel (Foreground)/Foreground/UIButton (Left)");

			// The right and left browse buttons are found by fixed paths. If either one is
			// missing, only an error is logged and its collider stays as it was.
			if(buttonRight)
				buttonRight.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
			else
				Debug.LogError("the path for get the UIButton Right may be changed !");
			if(buttonLeft)
				buttonLeft.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
			else
				Debug.LogError("the path for get the UIButton Left may be changed !");
		}

		// Disable UiCustom buttons
		UICustom[] uiCustoms = FindObjectsOfType(typeof(UICustom)) as UICustom[];
		foreach(UICustom custom in uiCustoms)
		{
			custom.GetComponentInChildren<UISprite>().color = Color.gray;
		}
		
		UIArrowGarage[] arrowGarage = FindObjectsOfType(typeof(UIArrowGarage)) as UIArrowGarage[];
		if(arrowGarage != null)
		{
			foreach(UIArrowGarage arrow in arrowGarage)
			{
				// Every garage arrow is locked here; Rotate later reopens only the first one.
				arrow.gameObject.collider.enabled = false;
				arrow.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}
		
		UIGarage uiGarage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		if(uiGarage)
			uiGarage.LockedAllCategoryIcons();
		
		// GET DRAGGABLE VEHICLE
		DragObject[] drag = FindObjectsOfType(typeof(DragObject)) as DragObject[];
		// If several DragObjects are enabled, the last one found is kept.
		GameObject draggable = null;
		foreach(DragObject d in drag)
		{
			if(d.enabled)
				draggable = d.gameObject;
		}
		
		// AVATAR - WAIT BEFORE TEXT APPEARS
		SingletonBehaviour<TutorialController>.instance.HighlightObject(draggable);
		yield return new WaitForSeconds(1.0f);
		
		// SHOW DRAG GESTURE
		UITutorialDragCar dragCar = FindObjectOfType(typeof(UITutorialDragCar)) as UITutorialDragCar;
		if(dragCar)
		{
			dragCar.SetHide(false);
			SingletonBehaviour<TutorialController>.instance.SetArrow(dragCar.drag, Vector3.right * -65.0f + Vector3.up * 30.0f);
		}
		
		// Wait for the player to rotate the vehicle
		bool bDrag = false;
		while(!bDrag)
		{
			// The car counts as rotated once its local yaw is more than 5 degrees away from 60. A
			// yaw of 66 gives a range of 6 and ends the wait, while 63 gives 3 and keeps waiting.
			float range = Mathf.Abs(draggable.transform.localRotation.eulerAngles.y - 60.0f);
			if(range > 5.0f)
				bDrag = true;
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);
		
		// HIDE AVATAR
		SingletonBehaviour<TutorialController>.instance.HighlightObject(null);
		if(dragCar)
		{
			dragCar.SetHide(true);
		}
		
		Next();
	}
	
	IEnumerator Rotate()
	{
		UIArrowGarage[] arrowGarage = FindObjectsOfType(typeof(UIArrowGarage)) as UIArrowGarage[];
		if(arrowGarage != null)
		{
			// Only the first garage arrow is reopened. Its added UIButtonMessage calls Next when
			// clicked, which starts the Unlocked step.
			arrowGarage[0].gameObject.collider.enabled = true;
			arrowGarage[0].gameObject.GetComponentInChildren<UISprite>().color = Color.white;
			
			UIButtonMessage buttomMessage = arrowGarage[0].gameObject.AddComponent<UIButtonMessage>();
			buttomMessage.target = gameObject;
			buttomMessage.functionName = "Next";
			
			SingletonBehaviour<TutorialController>.instance.SetArrow(arrowGarage[0].transform, Vector3.up * 31.5f);
		}
		
		UIGarage uiGarage = FindObjectOfType(typeof(UIGarage)) as UIGarage;
		// Vehicle icons are locked at this point, and only the Custom_1 customization is whitened.
		if(uiGarage)
			uiGarage.LockedAllVehicleIcons();

		UICustom[] uiCustoms = FindObjectsOfType(typeof(UICustom)) as UICustom[];
		foreach(UICustom custom in uiCustoms)
		{
			if(custom.type == UICustom.Custom.Custom_1)
				custom.GetComponentInChildren<UISprite>().color = Color.white;
		}

		yield return 0;
	}
	
	IEnumerator Unloked()
	{
		SingletonBehaviour<TutorialController>.instance.HideArrow();

		UIArrowGarage[] arrowGarage = FindObjectsOfType(typeof(UIArrowGarage)) as UIArrowGarage[];
		if(arrowGarage != null)
		{
			foreach(UIArrowGarage arrow in arrowGarage)
			{
				arrow.gameObject.collider.enabled = false;
				arrow.gameObject.GetComponentInChildren<UISprite>().color = Color.gray;
			}
		}

		UICustom[] uiCustoms = FindObjectsOfType(typeof(UICustom)) as UICustom[];
		foreach(UICustom custom in uiCustoms)
		{
			if(custom.type == UICustom.Custom.Custom_1)
				SingletonBehaviour<TutorialController>.instance.HighlightObject(custom.transform.parent.gameObject);
		}
		yield return new WaitForSeconds(2.0f);
		
		UIDecals decal = FindObjectOfType(typeof(UIDecals)) as UIDecals;
		if(decal)
		{
			// Clicking the decal collider calls Next through the added UIButtonMessage and
			// advances to Complete. If there is no decal panel, the tutorial advances at once.
			BoxCollider collider = decal.GetComponentInChildren<BoxCollider>();
			if(collider)
			{
				UIButtonMessage buttonMessage = collider.gameObject.AddComponent<UIButtonMessage>();
				if(buttonMessage)
				{
					buttonMessage.target = gameObject;
					buttonMessage.functionName = "Next";
				}
				SingletonBehaviour<TutorialController>.instance.SetArrow(collider.transform, Vector3.right * 90.0f + Vector3.up * 31.5f);
			}
		}
		else
			Next();
	}
	
	IEnumerator Completed()
	{
		UIStuds studs = FindObjectOfType(typeof(UIStuds)) as UIStuds;
		// The studs label is white for the two seconds the garage bubble plays, then turns grey
		// again.
		studs.GetComponent<UILabel>().color = Color.white;
		
		SingletonBehaviour<TutorialController>.instance.HideArrow();
		
		// BUBBLE - GARAGE
		UIBubble bubble = FindObjectOfType(typeof(UIBubble)) as UIBubble;
		if(bubble)
			bubble.SetContent(BubbleContent.Garage);
		
		yield return new WaitForSeconds(2.0f);
		
		// STOP BUBBLE
		studs.GetComponent<UILabel>().color = Color.grey;
		SingletonBehaviour<TutorialController>.instance.HighlightObject(null);
		
		// GO MINIGAME 2
		LoadLevelOnClick level = FindObjectOfType(typeof(LoadLevelOnClick)) as LoadLevelOnClick;
		if(level)
		{
			// Reopening the play button undoes the greying done in Intro, and the arrow now points
			// at it.
			level.collider.enabled = true;
			UISprite[] sprites = level.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprite in sprites)
				sprite.color = Color.white;
			
			if(bubble)
				bubble.SetContent(BubbleContent.None);

			SingletonBehaviour<TutorialController>.instance.SetArrow(level.transform, Vector3.up * 45.0f);
		}

		// Completion is reported whether or not a play button was found.
		ContinueShowroomTutorial();

		yield return 0;
	}

	void ContinueShowroomTutorial()
	{
		TutorialController controller = SingletonBehaviour<TutorialController>.instance;
		controller.CompleteVehicleShowroomTutorial();
	}
	
	void Next()
	{
		// Incrementing the enum past Complete matches no case, so ProgressTutorial then does
		// nothing.
		m_stage++;
		ProgressTutorial();
	}
	
	void ProgressTutorial()
	{
		switch(m_stage)
		{
		case VehicleShowroom.Intro:
			StartCoroutine(Intro());
			break;
		case VehicleShowroom.Rotate:
			StartCoroutine(Rotate());
			break;
		case VehicleShowroom.Unlocked:
			StartCoroutine(Unloked());
			break;
		case VehicleShowroom.Complete:
			StartCoroutine(Completed());
			break;
		}
	}
}
