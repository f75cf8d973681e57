/*
 * Clicking a ready MovieBillboard flies this camera from its current pose to the billboard's
 * cameraPosition. It also starts the movie and its audio, and switches off the top-down camera
 * controls, the bounding area and the UI controls. A later click on any ready billboard stops the
 * audio and eases the camera back. Update only picks the click target and toggles state, while
 * LateUpdate does the per-frame easing, driven by the focused and unfocusing flags. The
 * UnlockCameraAfterSeconds coroutine ends the return after one second by snapping to the saved
 * pose and restoring the controls.
 */
using UnityEngine;
using System.Collections;

public class MovieBillboardCamera : MonoBehaviour
{
	private bool focused;
	private bool unfocusing;
    private float focusDistance;
    /// <summary>
    /// Easing rate per second: each frame the position covers Time.deltaTime * smooth of the
    /// remaining gap, and the rotation covers twice that fraction.
    /// </summary>
    public float smooth = 5;

    private Vector3 targetPosition;
	private Vector3 targetLookAt;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
	
	/// <summary>
	/// The billboard focused most recently; UnfocusBillboard stops this billboard's audio even when
	/// the click landed on a different one.
	/// </summary>
	private MovieBillboard m_billbaord;

    private Skybox m_skybox;
	
	/// <summary>
	/// The skybox on this object stays off at all times except between LockCamera and UnlockCamera.
	/// </summary>
	void Awake()
	{
		m_skybox = this.gameObject.GetComponent<Skybox>();
		
		if(null != m_skybox)
		{
			m_skybox.enabled = false;
		}
	}
	
	void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                MovieBillboard billboard = hit.collider.gameObject.GetComponent<MovieBillboard>();
                // Both focusing and returning need a hit on a ready billboard, so clicks on empty
                // space or on other colliders never bring the camera back.
                if (null != billboard && billboard.IsReady())
                {
                    if (!focused)
                    {
                        FocusBillboard(billboard);
                    }
                    else
                    {
						UnfocusBillboard();
                    }
                }

            }
        }
    }
	
	void LateUpdate()
	{
		if (focused)
        {
			// Turning speed grows as the trip progresses, because the factor is 1 minus the
			// remaining distance over focusDistance, clamped to 0..1. For a trip that starts 20
			// units away, the factor is 0.25 at 15 units and 0.75 at 5 units, so most of the turn
			// happens near the end.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetLookAt - transform.position), Time.deltaTime * smooth * 2 * (1 - Mathf.Clamp01(Vector3.Distance(transform.position, targetPosition) / focusDistance)));
            // Lerping by a fixed fraction each frame eases out exponentially, so the camera
            // approaches targetPosition without ever landing on it exactly.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smooth);
        }
		else if(unfocusing)
		{
			// This return easing runs only during the coroutine's one-second wait, after which the
			// saved pose is set exactly.
			transform.rotation = Quaternion.Slerp(transform.rotation, originalRotation, Time.deltaTime * smooth * 2);
            transform.position = Vector3.Lerp(transform.position, originalPosition, Time.deltaTime * smooth);
		}
	}

	void FocusBillboard(MovieBillboard billboard)
    {
		m_billbaord = billboard;
		focused = true;
        targetPosition = billboard.cameraPosition.position;
        targetLookAt = billboard.transform.position;
        // Measured from wherever the camera is now, including partway through a return; this is
        // the denominator of the turning factor.
        focusDistance = Vector3.Distance(transform.position, targetPosition);
		// A pending return is cancelled so it cannot snap the camera back and re-enable controls
		// later. The pose saved at the first focus is kept instead of the mid-return pose. The
		// unfocusing flag stays set, but the focused branch in LateUpdate takes precedence.
		if(unfocusing)
		{
			StopCoroutine("UnlockCameraAfterSeconds");
		}
		else
		{
	        originalPosition = transform.position;
	        originalRotation = transform.rotation;
		}
		m_billbaord.PlayMovie();
		m_billbaord.audio.Play();
        LockCamera();
		
    }
	
	void UnfocusBillboard()
    {
		m_billbaord.audio.Stop();
		focused = false;
        // Started by name so that FocusBillboard can cancel it with StopCoroutine using the same
        // name.
        StartCoroutine("UnlockCameraAfterSeconds", 1f);
    }

	IEnumerator UnlockCameraAfterSeconds(float seconds)
    {
		unfocusing = true;
        yield return new WaitForSeconds(seconds);
		unfocusing = false;
        // The lerp never fully arrives, so the exact saved pose is set here before the controls
        // come back.
        transform.position = originalPosition;
        transform.rotation = originalRotation;
        UnlockCamera();
    }

    private void LockCamera()
    {

		if(null != m_skybox)
		{
			m_skybox.enabled = true;
		}
        // These broadcasts use the default option, which expects a receiver somewhere in the main
        // camera's hierarchy; only the UI broadcast below allows there to be none.
        Camera.main.GetComponent<TopDownRotateCamera>().enabled = false;
        Camera.main.BroadcastMessage("SetInputEnabled", false);
        Camera.main.BroadcastMessage("SetLotInputEnabled", false);
        Camera.main.BroadcastMessage("SetCameraEnabled", false);
        Camera.main.BroadcastMessage("SetFaderEnable", false);

        GameObject uiRoot = GameObject.FindWithTag("UIRoot");
        if (uiRoot)
        {
            uiRoot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
        }
        TopDownBoundingArea area = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
        if (area)
        {
            area.enabled = false;
        }
    }

    private void UnlockCamera()
    {	
		if(null != m_skybox)
		{
			m_skybox.enabled = false;
		}
		
        Camera.main.GetComponent<TopDownRotateCamera>().enabled = true;
        Camera.main.BroadcastMessage("SetInputEnabled", true);
        Camera.main.BroadcastMessage("SetLotInputEnabled", true);
        Camera.main.BroadcastMessage("SetFaderEnable", true);
        Camera.main.BroadcastMessage("SetCameraEnabled", true);
        TopDownBoundingArea area = (TopDownBoundingArea)FindObjectOfType(typeof(TopDownBoundingArea));
        if (area)
        {
            // The area is re-enabled with smooth at 10, and smooth is set to 0 only after the UI
            // controls are back on.
            area.smooth = 10;
            area.enabled = true;
        }
        GameObject uiRoot = GameObject.FindWithTag("UIRoot");
        if (uiRoot)
        {
            uiRoot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
        }
        // this avoids a dive to the origin
        if (area)
        {
            area.smooth = 0;
        }
    }
}
