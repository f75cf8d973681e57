/*
 * Fills a mission reward popup. CreateMinifig places a minifig model under target, and CreateStuds
 * places a stud counter there. Each also changes buttonIcon's sprite and position. SetBlurEnabled
 * messages turn blur on at Start and off on destroy.
 */
using UnityEngine;

public class UIMissionReward : MonoBehaviour
{
	public UILabel label = null;
	public GameObject prefabStud = null;
	public Transform target = null;
	public UISprite buttonIcon = null;

	void Start()
	{
		Messenger<bool>.Broadcast("SetBlurEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	/// <summary>
	/// If the factory returns null, placement is skipped, but the icon is still changed and the id
	/// is still stored as the last unlocked minifig.
	/// </summary>
	public void CreateMinifig(string id) {
		GameObject go = MinifigFactory.instance.Create(id);
		if (null != go) {
			go.transform.parent = target;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			go.transform.localScale = Vector3.one * 140.0f;
			// Moves the model and all its children to the "3D GUI Object" layer.
			go.SetLayerRecursively( LayerMask.NameToLayer("3D GUI Object") );
		}

		if(buttonIcon)
		{
			buttonIcon.spriteName = "minifigMenuIcon";
			buttonIcon.MakePixelPerfect();
			buttonIcon.transform.localPosition = new Vector3(-3f, 3f, 0f);
		}
		
		User.instance.lastMinifigUnlocked = id;
    }
	
	/// <summary>
	/// The stud prefab is created at target, then moved to 50 units above it in target's local
	/// space. Its child label is turned 90° about Y and shows the amount.
	/// </summary>
	public void CreateStuds(int amount) {
		GameObject go = (GameObject)Instantiate(prefabStud, target.position, Quaternion.identity);
		go.transform.parent = target;
		go.transform.localPosition = new Vector3(0.0f, 50.0f, 0.0f);
		go.transform.localScale = Vector3.one;
		
		// This local variable hides the label field, which this method does not touch.
		UILabel label = go.GetComponentInChildren<UILabel>();
		label.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
		label.text = amount.ToString();

		if(buttonIcon)
		{
			buttonIcon.spriteName = "tickIcon";
			buttonIcon.MakePixelPerfect();
			buttonIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	void OnDestroy()
	{
		Messenger<bool>.Broadcast("SetBlurEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
