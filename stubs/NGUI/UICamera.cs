// Stand-in for NGUI's UICamera (Tasharen Entertainment): finds the collider under the pointer and delivers
// OnHover/OnPress/OnSelect/OnClick/OnInput to it by SendMessage, from the mouse state of Input.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();
	static GameObject mSel, mPressed, mHover;
	static bool mMouseSeen;
	static Vector3 mLastMouse;

	public LayerMask eventReceiverMask = -1;

	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			if (mSel != null) Notify(mSel, "OnSelect", false);
			mSel = value;
			if (mSel != null) Notify(mSel, "OnSelect", true);
		}
	}

	void Awake() { mList.Add(this); }
	void OnDestroy() { mList.Remove(this); }

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// The first enabled UICamera, nearest camera first, whose ray hits a collider on its event layers.
	public static bool Raycast(Vector3 inPos, ref RaycastHit hit)
	{
		mList.Sort((a, b) => b.GetComponent<Camera>().depth.CompareTo(a.GetComponent<Camera>().depth));
		foreach (UICamera uc in mList)
		{
			Camera cam = uc.GetComponent<Camera>();
			if (!uc.enabled || !uc.gameObject.activeInHierarchy) continue;
			if (Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & (int)uc.eventReceiverMask))
				return true;
		}
		return false;
	}

	static GameObject Pick(Vector3 pos)
	{
		RaycastHit hit = new RaycastHit();
		return Raycast(pos, ref hit) ? hit.collider.gameObject : null;
	}

	static void Press(Vector3 pos)
	{
		mPressed = Pick(pos);
		Notify(mPressed, "OnPress", true);
		selectedObject = mPressed;
	}

	static void Release(Vector3 pos)
	{
		GameObject go = Pick(pos);
		Notify(mPressed, "OnPress", false);
		if (go == mPressed) Notify(mPressed, "OnClick", null);
		mPressed = null;
	}

	// The pointer moves to a screen position: OnHover(false) to what it leaves, OnHover(true) to what it enters.
	static void Hover(Vector3 pos)
	{
		GameObject old = mHover;
		mHover = Pick(pos);
		if (old != mHover)
		{
			Notify(old, "OnHover", false);
			Notify(mHover, "OnHover", true);
		}
	}

	void Update()
	{
		// The first live UICamera reads the input for all of them.
		foreach (UICamera uc in mList)
			if (uc.enabled && uc.gameObject.activeInHierarchy) { if (uc != this) return; break; }
		Vector3 mouse = Input.mousePosition;
		if (mMouseSeen && mouse != mLastMouse && !Input.GetMouseButton(0)) Hover(mouse);
		mMouseSeen = true;
		mLastMouse = mouse;
		if (Input.GetMouseButtonDown(0)) Press(mouse);
		if (Input.GetMouseButtonUp(0)) Release(mouse);
		if (mSel != null && !string.IsNullOrEmpty(Input.inputString)) Notify(mSel, "OnInput", Input.inputString);
	}
}
