/*
 * Each frame, reads the horizontal and vertical axes to turn the character and drive a
 * CharacterController forward or back with jumping and gravity, and passes speed, turn, jump and
 * falling values to the child Animator. When input is off, through inputEnabled or
 * OnSetMovementEnabled, the character only falls and its animation speed dies away. A short
 * downward raycast decides the animation's grounded state apart from the controller's isGrounded.
 * A falling coroutine plays an audio cue when the player lands.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour
{
    public float speed = 6.0f;
    public float turnSpeed = 180.0f;

    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;
        
    public bool allowJump = true;

    private CharacterController controller;
    private Animator animator;
    
    private Vector3 moveDirection = Vector3.zero;
    private float m_animationSpeed;
    private bool m_inputEnabled = true;
    private Vector3 m_input = Vector3.zero;
    private bool animationGrounded = false;
    private bool m_falling = false;

    public bool inputEnabled
    {
        get { return m_inputEnabled; }
        set { m_inputEnabled = value; }
    }

	// Use this for initialization
	void Awake ()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponentInChildren<Animator>();        
	}

    /// <summary>
    /// Zeroes the animator parameters and stops the falling coroutine so nothing is left half-set;
    /// clearing m_falling lets falling be detected again after the component is re-enabled.
    /// </summary>
    void OnDisable()
    {
        animator.SetFloat("angular_speed", 0.0f);
        animator.SetFloat("speed", 0.0f);
        animator.SetBool("jump", false);
        StopCoroutine("OnFalling");
        m_falling = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Added here and cleared at the end of Update, so it only ever holds this frame's input.
        m_input += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));

        // The ray starts 0.5 above the origin and is 1 long, so ground counts if it lies within
        // 0.5 below the transform.
        animationGrounded = Physics.Raycast(new Ray (transform.position + new Vector3(0,0.5f,0), Vector3.down),1);
            

        if (m_inputEnabled)
        {
            animator.SetBool("jump", false);

            // With the axis at 1 and turnSpeed 180, the character turns 180 degrees per second.
            transform.Rotate(Vector3.up, m_input.x * Time.deltaTime * turnSpeed, Space.World);           
            animator.SetFloat("angular_speed", m_input.x);

            // Horizontal velocity is set only on the ground; in the air moveDirection keeps its
            // last value, so a jump carries its momentum.
            if (controller.isGrounded)
            {
                moveDirection = new Vector3(0, 0, m_input.z);
                moveDirection = transform.TransformDirection(moveDirection);
                moveDirection *= speed;

                if(gameObject.CompareTag("Player")) 
                {
                    if(moveDirection != Vector3.zero)
                    {
                        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, null, MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                    else
                    {
                        Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.Running, "Stop", MessengerMode.DONT_REQUIRE_LISTENER);
                    }
                }

                // GetButton is true while the button is held, so holding Jump jumps again on each
                // grounded frame.
                if (allowJump && Input.GetButton("Jump"))
                {
                    animator.SetBool("jump", true);
                    moveDirection.y = jumpSpeed;
                }
            }

            if (animationGrounded)
            {
                // A signed ratio: moving at 3 along forward with speed 6 gives 0.5, and moving
                // backward gives a negative value.
                m_animationSpeed = (controller.velocity.magnitude / speed) * Vector3.Dot(controller.velocity.normalized,this.transform.forward);
            }
            else
            {
                m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0, 5 * Time.deltaTime);
            }
                        
            // Gravity is applied even on the ground, which keeps a small downward move that the
            // controller needs in order to report isGrounded.
            moveDirection.y -= gravity * Time.deltaTime;

            controller.Move(moveDirection * Time.deltaTime);
        }
        else
        {
            if (controller.isGrounded)
            {
                moveDirection = Vector3.zero;                
            }
            else
            {
                // While input is off in the air, horizontal motion is dropped and only the
                // vertical speed is kept.
                moveDirection = new Vector3(0, moveDirection.y - gravity * Time.deltaTime, 0);
                controller.Move(moveDirection * Time.deltaTime);
            }
            m_animationSpeed = Mathf.Lerp(m_animationSpeed, 0, 5 * Time.deltaTime);
        }
        // m_falling ensures that only one OnFalling coroutine runs at a time.
        if (!animationGrounded && !m_falling)
        {
            m_falling = true;
            StartCoroutine("OnFalling");
        }

        animator.SetBool("falling", !animationGrounded);
        animator.SetFloat("speed", m_animationSpeed);

        m_input = Vector3.zero;
    }

    void OnSetMovementEnabled(bool b)
    {
        m_inputEnabled = b;
    }


    /// <summary>
    /// Waits until the raycast finds ground again, then allows falling to be detected again and,
    /// for the player, plays the landing cue.
    /// </summary>
    IEnumerator OnFalling()
    {            
        while (!animationGrounded)
        {
            yield return 0;
        }        
        m_falling = false;

        if (gameObject.CompareTag("Player"))
        {
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.MissingADive, null, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
