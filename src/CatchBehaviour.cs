/*
 * Pressing Jump while grounded and not already jumping locks movement input, sets the catch
 * animation and runs a coroutine that lunges the controller forward with fading force, waits for
 * landing and fixed delays, then restores input; another jump is allowed 0.7 seconds later.
 * Touching an Enemy-tagged object while enabled runs a separate one-second sequence that tells the
 * target it is caught, hides the animated model and pulls this object up to the target. Both
 * coroutines turn CharacterMovement.inputEnabled off and on again, and BeginCatch and EndCatch are
 * sent to this object's components around each jump.
 */
using UnityEngine;
using System.Collections;

public class CatchBehaviour : MonoBehaviour
{
    public float strength = 10.0f;
    public float travelTime = 0.5f;
    public float downTime = 0.5f;
    public GameObject catchParticlePrefab;

    private CharacterController controller;
    private Animator animator;
    private CharacterMovement movement;
    private bool m_jumping;
    private bool mobileJumpTrigger;

    /// <summary>
    /// Stays true from the start of a jump until 0.7 seconds after EndJump, so it covers the
    /// cooldown as well.
    /// </summary>
    public bool jumping { get { return m_jumping; } }

	// Use this for initialization
	void Start ()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponentInChildren<Animator>();
        movement = GetComponent<CharacterMovement>();
	}
	
	// Update is called once per frame
	void Update ()
    {                
        // m_jumping blocks a new jump while the coroutine or the cooldown is still running.
        if (!m_jumping && GetJumpTrigger() && controller.isGrounded)
        {
            BeginJump();
        }       
	}

    private bool GetJumpTrigger()
    {        
		return Input.GetButtonDown ("Jump");
    }

    void BeginJump()
    {        
        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.jumping, null, MessengerMode.DONT_REQUIRE_LISTENER);        

        movement.inputEnabled = false;        
        animator.SetBool("catch", true);
        animator.SetBool("get_up", false);
        m_jumping = true;
        mobileJumpTrigger = false;
        StartCoroutine("JumpRoutine");
        // Any component on this object with a BeginCatch method is told, as Menace is, which then
        // stops updating its threatening position.
        SendMessage("BeginCatch",SendMessageOptions.DontRequireReceiver);
    }

    IEnumerator JumpRoutine()
    {
        float time = 0.0f;
        while (time < travelTime)
        { 
            time += Time.deltaTime;           
            // Forward speed is (travelTime - time) * strength, so it falls linearly to zero; with
            // the defaults 0.5 and 10 it starts at 5 units per second.
            controller.Move (((travelTime-time) * transform.forward) * strength * Time.deltaTime);                        
            yield return 0;
        }

        // The rest of the sequence waits for landing, so a lunge that stays airborne keeps input
        // locked until the controller touches ground.
        while (!controller.isGrounded)
        {            
            yield return 0;
        }

        // After landing: wait downTime, set get_up, wait 0.6 s, clear catch, wait 0.2 s, then end
        // the jump.
        yield return new WaitForSeconds(downTime);
        animator.SetBool("get_up", true);
        yield return new WaitForSeconds(0.6f);
        animator.SetBool("catch", false);
        yield return new WaitForSeconds(0.2f);
        EndJump();
    }

    void EndJump()
    {
        // If the component was disabled meanwhile, input stays locked and m_jumping stays true, so
        // no further jump can start.
        if (enabled)
        {
            movement.inputEnabled = true;
            SendMessage("EndCatch",SendMessageOptions.DontRequireReceiver);
            Invoke("EnableJumping", 0.7f);
        }
    }

    void EnableJumping()
    {
        m_jumping = false;
    }

    /// <summary>
    /// Disabling also stops Update and makes both enemy contact handlers ignore hits, since they
    /// check enabled.
    /// </summary>
    void OnSetMovementEnabled(bool b)
    {
        enabled = b;
        collider.enabled = b;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Both this handler and OnTriggerEnter can fire for the same enemy and each starts its own
        // sequence; Catchable.OnCatch ignores every call after its first.
        if (enabled && hit.gameObject.tag == "Enemy")
        {
            StartCoroutine(PlayCatchSequence(hit.gameObject));
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (enabled && other.gameObject.tag == "Enemy")
        {
            StartCoroutine(PlayCatchSequence(other.gameObject));
        }
    }

    IEnumerator PlayCatchSequence(GameObject target)
    {
        movement.inputEnabled = false;

		Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Catching, null, MessengerMode.DONT_REQUIRE_LISTENER);
        
        target.gameObject.SendMessage("OnCatch", SendMessageOptions.DontRequireReceiver);

        if (null != catchParticlePrefab)
        {
            GameObject.Instantiate(catchParticlePrefab, target.transform.position, target.transform.rotation);
        }

        // The model stays hidden for the whole pull and is shown again at the end.
        if (animator.gameObject.activeSelf)
        {
            animator.gameObject.SetActive(false);
        }

        Vector3 destination = target.transform.position;
        float delay = 1f;
        while (delay > 0)
        {
            Debug.DrawLine(this.transform.position, destination, Color.yellow);
            Vector3 dir = (destination - this.transform.position);
            dir.y = 0;
            dir.Normalize();

            // The goal is one unit short of the enemy on the flat line between them, kept at this
            // object's current height, and is approached by exponential smoothing at a rate of 3
            // per second.
            transform.position = Vector3.Lerp(transform.position, destination - dir * 1 + (Vector3.up * (this.transform.position.y - destination.y)), Time.deltaTime * 3);

            // Keeps only the yaw, so the object stays upright.
            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
            delay -= Time.deltaTime;

            yield return 0;
        }

        if (!animator.gameObject.activeSelf)
        {
            animator.gameObject.SetActive(true);
        }

        // Input comes back here even if a jump coroutine had turned it off.
        movement.inputEnabled = true;
    }
}
