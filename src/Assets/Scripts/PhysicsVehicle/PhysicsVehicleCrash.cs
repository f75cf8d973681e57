/*
 * Detects two kinds of crash and then puts the vehicle back on the road. A side-on hit against a
 * Wall-tagged collider sprays debris and holds the body still for `delay` seconds. Staying below
 * `speedMin` for `delayResetSpeed` seconds is the other kind. Either one, or a "Reset" message,
 * sets `m_reset`. The next FixedUpdate then uses the DirectionalRoad found below to move and turn
 * the vehicle. The boolean flags are shared between FixedUpdate, the collision callback and
 * several coroutines, which must clear and set them in step.
 */
using UnityEngine;
using System.Collections;

public class PhysicsVehicleCrash : PhysicsVehicleComponent
{
    /// <summary>
    /// Tested against the dot of the wall's along-surface line with the vehicle's right axis. For a
    /// vertical wall that line has length 1, so 0.7 accepts headings within about 45 degrees of it,
    /// on one side only.
    /// </summary>
    public float crashThreshold = 0.7f;
    public GameObject[] prefabs;
    public float force = 100.0f;
    /// <summary>
    /// Seconds that OnCollisionWalls pins the body before asking for a reset.
    /// </summary>
    public float delay = 2f;
    /// <summary>
    /// Used twice: as the length of the slow-speed window in OnCollision, and as the cooldown in
    /// NextCheck.
    /// </summary>
    public float delayResetSpeed = 2f;
    public float speedMin = 5f;

    /// <summary>
    /// `m_reset` asks for a move back to the road on the next physics step. `crashed` blocks
    /// further wall crashes and slow checks until that move finishes. `mayCrashed` marks a running
    /// slow check, and `m_nextCheck` is false during the cooldown after a slow reset.
    /// </summary>
    private bool m_reset = false;
    private bool crashed = false;
    private bool mayCrashed = false;
    private bool m_nextCheck = true;

    /// <summary>
    /// Trucks are placed 1.5 units above the road hit instead of 1.
    /// </summary>
    public bool truck = false;

    private void Awake()
    {
        Debug.LogWarning("IgnoreLayerCollision between Layer: Player and TransparentFX");
        // This is a global physics setting, so it affects every object on these two layers, not
        // just this vehicle.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("TransparentFX"));
    }

    private void OnDisable()
    {
        // Stopping by name only reaches coroutines that were started by name, which is how
        // FixedUpdate starts OnCollision.
        StopCoroutine("OnCollision");
        m_reset = false;
        mayCrashed = false;
    }
        
    private void FixedUpdate()
    {
        if (m_reset)
        {
            // Both messages go to components on this GameObject, and nothing fails if no component
            // handles them.
            SendMessage("StopBoost", SendMessageOptions.DontRequireReceiver);
            SendMessage("PurgeSlowEffects", SendMessageOptions.DontRequireReceiver);
            int mask = 1 << LayerMask.NameToLayer("Road");
            RaycastHit hit;


            // The ray starts one unit up so it still finds the road when the origin sits slightly
            // below the surface. If no road or DirectionalRoad is found, `m_reset` stays set and
            // the reset is retried each step.
            if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hit, Mathf.Infinity, mask))
            {
                DirectionalRoad dirRoad = hit.collider.gameObject.GetComponentInChildren<DirectionalRoad>();
                if (dirRoad != null)
                {
                    if (m_reset)
                    {
                        // Zeroes velocity and keeps the body kinematic for 0.1 s, so physics does
                        // not act on the body just after it is teleported.
                        StartCoroutine(ResetRigidBody());
                        transform.forward = dirRoad.GetResetDirection();
                        Vector3 position;
                        // If a Road collider lies within 5 units above the road point, its normal
                        // and hit point are used for the rotation and the height. Otherwise the
                        // vehicle goes 0.5 units above the road position with the heading set on
                        // the line before.
                        if (Physics.Raycast(new Ray(dirRoad.GetPosition() + new Vector3(0, 1, 0), Vector3.up), out hit, 5f, mask))
                        {
                            transform.rotation = Quaternion.LookRotation(Vector3.Cross(hit.normal, transform.right));
                            if (truck)
                                position = hit.point + new Vector3(0, 1.5f, 0);
                            else 
                                position = hit.point + new Vector3(0, 1, 0);
                        }
                        else
                        {
                            position = dirRoad.GetPosition() + new Vector3(0, 0.5f, 0);
                        }


                        // Clears at most one Obstacle found within 2 units below a point one unit
                        // over the new position, so the vehicle does not appear inside it.
                        if (Physics.Raycast(new Ray(position + new Vector3(0, 1, 0), Vector3.down), out hit, 2, 1 << LayerMask.NameToLayer("Obstacle")))
                        {
                            Destroy(hit.collider.gameObject);
                        }

                        transform.position = position;

                        OnCrashCamera();

                        // Restores the drive force that OnCollisionWalls set to zero.
                        vehicle.forceMultiplier = 1f;
                        Input.ResetInputAxes();
                        m_reset = false;
                        // Clearing these flags turns both kinds of crash detection back on.
                        crashed = false;
                        mayCrashed = false;
                    }
                }
            }
        }
        else
        {
            if (!mayCrashed & !crashed) {
             
                // `m_nextCheck` is false during the cooldown after a slow reset, so the vehicle is
                // not reset again at once while it speeds back up.
                if(rigidbody.velocity.magnitude < speedMin && m_nextCheck)
                {
                    mayCrashed = true;
                    StopCoroutine("OnCollision");
                    StartCoroutine("OnCollision");
                }
                
            }
        }
    }

    /// <summary>
    /// Setting velocity only matters on a non-kinematic body. Gravity and dynamics come back 0.1 s
    /// later.
    /// </summary>
    IEnumerator ResetRigidBody()
    {
        if (!rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
        }
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        yield return new WaitForSeconds(0.1f);
        rigidbody.isKinematic = false;
        rigidbody.useGravity = true;
    }

    private void OnCollisionStay(Collision collision)
    {
        if (collision.collider.CompareTag("Wall"))
        {
            if (collision.contacts.Length > 0)
            {
                // Only the first contact point is checked.
                Vector3 hitNormalSurf = Vector3.Cross(collision.contacts[0].normal, Vector3.up);
                if (Vector3.Dot(hitNormalSurf, transform.right) > crashThreshold && !crashed)
                {
                    SendMessage("OnCreateParticles", collision.contacts[0].point);
                    crashed = true;
                    // Cancels any running slow check and cooldown. If a cooldown was active,
                    // NextCheck is restarted so that `m_nextCheck` still turns true.
                    StopAllCoroutines();
                    if (!m_nextCheck)
                        StartCoroutine("NextCheck");
                    StartCoroutine(OnCollisionWalls(collision.contacts[0].point));
                } else {
                    // A glancing wall contact only plays the sidewalk sound. This fires on every
                    // step the contact lasts, including after a crash.
                    Messenger<AudioPoliceEmergnecy, string>.Broadcast("Audio", AudioPoliceEmergnecy.HittingSidewalk, null, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }
        else
        {
            RaycastHit hitVeh;
            if (!collision.collider.CompareTag("Road") && Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), Vector3.down), out hitVeh, 4, 1 << LayerMask.NameToLayer("Road")))
            {
                // The ray goes straight down, so this distance is the height of the origin above
                // the road. More than 1 unit means the vehicle is raised off the road.
                if (Vector3.Distance(hitVeh.point, transform.position) > 1)
                {
                    if (collision.contacts.Length > 0)
                    {
                        // Destroys the first Obstacle within 4 units in the direction of the
                        // contact.
                        if (Physics.Raycast(new Ray(transform.position, (collision.contacts[0].point - transform.position).normalized), out hitVeh, 4f, 1 << LayerMask.NameToLayer("Obstacle")))
                        {
                            Destroy(hitVeh.collider.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example with `delayResetSpeed` 2 and `speedMin` 5: if the vehicle stays under 5 for 2
    /// seconds, a reset is requested and slow checks pause for 2 more seconds.
    /// </summary>
    IEnumerator OnCollision()
    {
        float time = 0;
        while (delayResetSpeed > time)
        {
            time += Time.deltaTime;
            if (rigidbody.velocity.magnitude >= speedMin || crashed)
            {
                // The speed recovered or a wall crash took over, so the check is dropped and the
                // cooldown cleared.
                StopCoroutine("NextCheck");
                mayCrashed = false;
                m_nextCheck = true;
                StopCoroutine("OnCollision");
            }
            yield return 0;
        }
        // Only the speed at the end of the window decides; dips in between that recovered were
        // handled in the loop.
        if (rigidbody.velocity.magnitude < speedMin)
        {
            Debug.Log("Too Slow");
            m_reset = true;
            m_nextCheck = false;
            StartCoroutine("NextCheck");
        }
        mayCrashed = false;
    }

    IEnumerator NextCheck()
    {
        yield return new WaitForSeconds(delayResetSpeed);
        m_nextCheck = true;
    }

    /// <summary>
    /// Spawns 15 pieces chosen at random from `prefabs` at the contact point and pushes each one
    /// upward. It then zeroes drive force and, every frame for `delay` seconds, linear and angular
    /// velocity. Finally it requests the reset.
    /// </summary>
    IEnumerator OnCollisionWalls(Vector3 point)
    {
        float time = 0;
        if (prefabs != null)
        {
            if (prefabs.Length > 0)
            {
                for (int i = 0; i < 15; i++)
                {
                    int index = Random.Range(0, prefabs.Length);
                    GameObject go = Instantiate(prefabs[index], point, Quaternion.identity) as GameObject;
                    // Each prefab needs a Rigidbody for this push.
                    go.rigidbody.AddForce(Vector3.up * force);
                }
            }
        }
        vehicle.forceMultiplier = 0f;
        while (delay > time)
        {
            time += Time.deltaTime;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            yield return 0;
        }
        m_reset = true;
    }

    /// <summary>
    /// Reached by SendMessage("Reset"), which PhysicDirectionStabilizer sends when the vehicle
    /// faces against the road.
    /// </summary>
    private void Reset()
    {
        Debug.Log("RESET");
        m_reset = true;
    }

    void OnCrashCamera()
    {
        // CameraFollow.transition is true for one second and then set back to false by
        // OnFollowCamera.
        Invoke("OnFollowCamera", 1);
        if (Camera.main)
        {
            CameraFollow cFollow = Camera.main.GetComponent<CameraFollow>();
            if (cFollow != null)
                cFollow.transition = true;
        }
    }

    void OnFollowCamera()
    {
        if (Camera.main)
            Camera.main.GetComponent<CameraFollow>().transition = false;
    }
}
