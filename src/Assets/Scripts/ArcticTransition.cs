/*
 * Plays a boat cutscene when the player moves between the City and Arctic scenes. Start runs
 * TransitionIn when the previous level is the other scene of that pair. TransitionIn disables UI
 * controls, camera input and the bounding area, then rides the camera on the boat. It slows the
 * boat near the track end, eases the camera to a resting position and restores everything.
 * TransitionOut shows the outgoing boat and accelerates it, then loads `level` without the loading
 * screen. m_inProgress stops a second transition from starting while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LittleEndian.SequencePlayerV2;

public class ArcticTransition : MonoBehaviour
{
    public enum Transition
    {
        In,
        Out
    }

    public string level = string.Empty;
    public float stopDistance = 5.0f;
    public Transform cameraTransform = null;
    public GameObject transitionIn = null;
    public GameObject transitionOut = null;
    public GameObject boat = null;

    /// <summary>
    /// Created on the main camera the first time a transition needs it, then reused.
    /// </summary>
    private CameraFader m_fader = null;
    private bool m_update = false;
    private float m_time = 0.0f;
    private bool m_inProgress = false;

    /// <summary>
    /// Hides the boat and both cutscene objects first. The idle boat is shown again only when the
    /// scene was not entered from the paired scene, because otherwise TransitionIn shows it at its
    /// end.
    /// </summary>
    private void Awake()
    {
        if (transitionIn)
        {
            boat.SetActive(false);
        }

        if (transitionIn)
        {
            transitionIn.SetActive(false);
        }

        if (transitionOut)
        {
            transitionOut.SetActive(false);
        }

        // && binds tighter than ||, so the test is true for Arctic to City or City to Arctic.
        if (SingletonBehaviour<SceneManager>.instance.previousLevel == "Arctic" && Application.loadedLevelName == "City" ||
            SingletonBehaviour<SceneManager>.instance.previousLevel == "City" && Application.loadedLevelName == "Arctic")
        {
            // Do nothing boat already gone out
        }
        else
        {
            if (transitionIn)
            {
                boat.SetActive(true);
            }
        }
    }

    private void Start()
    {
        if (SingletonBehaviour<SceneManager>.instance.previousLevel == "Arctic" && Application.loadedLevelName == "City" ||
            SingletonBehaviour<SceneManager>.instance.previousLevel == "City" && Application.loadedLevelName == "Arctic")
        {
            Transitions(Transition.In);
        }
    }

    private void Transitions(Transition state)
    {
        // The coroutine sets m_inProgress before its first yield, so the flag is already true when
        // StartCoroutine returns.
        if (!m_inProgress)
        {
            if (state == Transition.In)
            {
                // Start Transition Animations
                StartCoroutine("TransitionIn");
            }
            else
            {
                // Start Return Animations
                StartCoroutine("TransitionOut");
            }
        }
    }

    private IEnumerator TransitionIn()
    {
        m_inProgress = true;

        ///-------------------------------------------------------------
        /// Setup...
        ///
        GameObject uiroot = GameObject.FindWithTag("UIRoot");
        if (uiroot)
        {
            // DontRequireReceiver avoids an error when nothing under the UI root handles the
            // message. The camera broadcasts below use the default option, so the main camera's
            // hierarchy is expected to handle them.
            uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
        }
        TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
        if (bounds)
        {
            bounds.enabled = false;
        }
        Camera.main.BroadcastMessage("SetInputEnabled", false);
        Camera.main.BroadcastMessage("SetCameraEnabled", false);
        Camera.main.SendMessage("SetZoom", 0.0f);

        ///-------------------------------------------------------------
        /// Setup boat and camera...
        ///
        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 1.0f;
            m_fader.FadeOverDuration(0.0f, 1.0f, true);
        }

        boat.SetActive(false);
        transitionOut.SetActive(false);
        transitionIn.SetActive(true);

        // Parenting the main camera to the boat's SideCamera child makes it follow the boat along
        // the track.
        cameraTransform = transitionIn.transform.FindChild("Animation/Boat/BoatRunner/SideCamera").transform;
        Camera.main.transform.parent = cameraTransform;
        Camera.main.transform.position = cameraTransform.position;
        Camera.main.transform.forward = cameraTransform.forward;


        yield return new WaitForSeconds(1.0f);

        Runner runner = transitionIn.GetComponentInChildren<Runner>();
        Movement movement = transitionIn.GetComponentInChildren<Movement>();

        // Waits each frame while the runner's trackDistance minus its track.GetDistance result is
        // still above stopDistance.
        while (runner.trackDistance - runner.track.GetDistance(runner.index, runner.current, 0.0f) > stopDistance)
        {
            yield return 0;
        }

        float maxSpeed = movement.maxSpeed;

        // Eases the speed cap toward 1 over the last stopDistance of track. With stopDistance 5
        // and 2.5 left, distance is 0.5 and the cap sits halfway between the original maxSpeed and
        // 1. With 0 left it is 1.
        while (!runner.endOfTrack)
        {
            float currentDistance = runner.track.length - runner.trackDistance;
            float distance = Mathf.Clamp01(currentDistance / stopDistance);

            movement.maxSpeed = Mathf.Lerp(maxSpeed, 1.0f, 1.0f - distance);

            yield return 0;
        }

        ///-------------------------------------------------------------
        /// Move camera...
        ///
        Camera.main.transform.parent = null;
        // The camera is unparented first so it stays put while the boat finishes; this child marks
        // where the camera should rest.
        cameraTransform = transitionIn.transform.FindChild("CameraPosition").transform;

        yield return new WaitForSeconds(1.5f);

        m_time = 0.0f;
        // m_time grows by fixedDeltaTime once per frame, so at 0.02 the move takes 50 frames. Each
        // frame lerps from the camera's current pose by the growing m_time, which reaches the
        // target exactly when m_time is clamped to 1.
        while (m_time < 1.0f)
        {
            m_time += Time.fixedDeltaTime;
            m_time = Mathf.Clamp01(m_time);

            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTransform.position, m_time);
            Camera.main.transform.forward = Vector3.Lerp(Camera.main.transform.forward, cameraTransform.forward, m_time);

            yield return 0;
        }

        yield return 0.0f;

        ///-------------------------------------------------------------
        /// Teardown...
        ///
        if (uiroot)
        {
            uiroot.BroadcastMessage("SetControlsEnabled", true, SendMessageOptions.DontRequireReceiver);
        }
        if (bounds)
        {
            bounds.enabled = true;
        }
        
        Camera.main.SendMessage("SetZoom", 0.0f);
        Camera.main.BroadcastMessage("SetInputEnabled", true);
        Camera.main.BroadcastMessage("SetCameraEnabled", true);

        // Ends with the idle boat shown and both cutscene objects hidden, matching the state Awake
        // sets for a normal entry.
        boat.SetActive(true);
        transitionOut.SetActive(false);
        transitionIn.SetActive(false);

        m_inProgress = false;
    }

    private IEnumerator TransitionOut()
    {
        m_inProgress = true;

        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 0.0f;
            m_fader.FadeOverDuration(1.0f, 0.5f, false);
        }

        yield return new WaitForSeconds(0.5f);

        boat.SetActive(false);
        transitionIn.SetActive(false);
        transitionOut.SetActive(true);

        Movement movement = transitionOut.GetComponentInChildren<Movement>();
        if (movement)
        {
            // The outgoing boat starts at zero speed and is accelerated later, after the camera is
            // attached.
            movement.maxSpeed = 0.0f;
        }

        cameraTransform = transitionOut.transform.FindChild("Boat/BoatRunner/SideCamera").transform;
        Camera.main.transform.position = cameraTransform.position;
        Camera.main.transform.forward = cameraTransform.forward;

        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 1.0f;
            m_fader.FadeOverDuration(0.0f, 0.5f, true);
        }

        GameObject uiroot = GameObject.FindWithTag("UIRoot");
        if (uiroot)
        {
            uiroot.BroadcastMessage("SetControlsEnabled", false, SendMessageOptions.DontRequireReceiver);
        }
        TopDownBoundingArea bounds = FindObjectOfType(typeof(TopDownBoundingArea)) as TopDownBoundingArea;
        if (bounds)
        {
            bounds.enabled = false;
        }
        Camera.main.BroadcastMessage("SetInputEnabled", false);
        Camera.main.BroadcastMessage("SetCameraEnabled", false);

        yield return new WaitForSeconds(3.0f);

        // Zoom and rotate components are turned off before the camera is parented to the boat.
        Camera.main.GetComponent<CameraZoom>().enabled = false;
        Camera.main.GetComponent<TopDownRotateCamera>().enabled = false;

        Camera.main.transform.parent = cameraTransform;

        m_time = 0.0f;
        while (m_time < 1.0f)
        {
            m_time += Time.fixedDeltaTime;
            if (movement)
            {
                // Lerps from the current cap toward 5 by the growing m_time, so the cap reaches 5
                // once m_time reaches 1.
                movement.maxSpeed = Mathf.Lerp(movement.maxSpeed, 5.0f, m_time);
            }
            yield return 0;
        }

        yield return new WaitForSeconds(3.0f);

        if (m_fader == null)
        {
            m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
        }
        if (m_fader)
        {
            m_fader.fade = 0.0f;
            m_fader.FadeOverDuration(1.0f, 0.5f, false);
        }

        yield return new WaitForSeconds(0.5f);

        // Passing false for the loading screen makes SceneManager switch to its ArcticTransition
        // scene in place of Loading.
        SingletonBehaviour<SceneManager>.instance.LoadLevel(level, string.Empty, false);
        yield return 0;

        m_inProgress = false;
    }
}
