/*
 * A clickable tutorial vehicle part. Awake copies the vehicle type from an existing VehiclePart
 * and removes that component. A click hides the arrow, whitens the part popup, announces the
 * pickup, collects one part and hides the piece. After four seconds it triggers a reward check,
 * completes the collection step and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehiclePartTutorial : Clickable
{
	public VehicleType vehicleType;

	UIPopupVehiclePart popupPart;

	void Awake()
	{
		// Grabbing the vehicle type from the VehiclePart script
		VehiclePart pieceScript = GetComponent<VehiclePart>();
		if(pieceScript != null)
		{
			vehicleType = pieceScript.vehicleType;
			UnityEngine.Object.Destroy(pieceScript);
		}

		popupPart = FindObjectOfType(typeof(UIPopupVehiclePart)) as UIPopupVehiclePart;
	}

	protected override void OnClick()
	{
		StartCoroutine(Click());
	}
	
	IEnumerator Click()
	{
		SingletonBehaviour<TutorialController>.instance.HideArrow();

		if(popupPart)
		{
			UISprite[] sprites = popupPart.GetComponentsInChildren<UISprite>();
			if(sprites != null)
			{
				foreach(UISprite s in sprites)
				{
					s.color = Color.white;
				}
			}

			UILabel[] labels = popupPart.GetComponentsInChildren<UILabel>();
			if(labels != null)
			{
				foreach(UILabel l in labels)
				{
					l.color = Color.white;
				}
			}
		}

		Messenger<UIAudio.Audio>.Broadcast("UI_Audio", UIAudio.Audio.PieceCollected, MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger<VehicleType>.Broadcast("ShowPopupVehiclePart", vehicleType, MessengerMode.DONT_REQUIRE_LISTENER);

		// One frame passes after the popup broadcast before the part is collected.
		yield return 0;

		SingletonBehaviour<VehiclePartController>.instance.CollectVehiclePart(vehicleType, 1, true);

		// The piece is hidden rather than destroyed because destroying the GameObject would stop
		// this coroutine before the remaining steps run.
		Hide(true);

		yield return new WaitForSeconds(4.0f);

		// The reward check and tutorial completion run only after the four-second wait, while the
		// popup is still showing.
		Messenger.Broadcast("CheckRewards", MessengerMode.DONT_REQUIRE_LISTENER);

		SingletonBehaviour<TutorialController>.instance.CompleteVehiclePartCollectionTutorial();

		yield return 0;

		Object.Destroy(gameObject);
	}

	void Hide (bool b)
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		if(collider != null)
		{
			collider.enabled = !b;
		}

		MeshRenderer mesh = GetComponentInChildren<MeshRenderer>();
		if(mesh != null)
		{
			mesh.enabled = !b;
		}
	}
}
