/*
 * Turns this object about Z like a speedometer needle, easing it toward an angle set by the player
 * racer's speed as a fraction of its maximum.
 */
using UnityEngine;

public class UISpeedMeterArrow : MonoBehaviour
{
    public float smooth = 5f;
    public Racer racer;

    private float angle;
    private float lastAngle;
    private float speed;
    
    void Awake()
    {
        if (racer == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag("Player");
            if (go)
            {
                racer = go.GetComponent<Racer>();
            }
        }
    }

    void Update()
    {
        if (null == racer)
        {
            return;
        }

        // When maxSpeed is zero, speed keeps its previous value.
        if (racer.maxSpeed > 0)
        {
            speed = racer.speed / racer.maxSpeed;
        }

        // A ratio of 0 gives 50 degrees, 0.5 gives -60 and 1 gives -170.
        angle = speed * -220 + 50;
        // Uses the fixed timestep, so each frame covers a set fraction of the gap; with smooth 5
        // and a 0.02 step, that is 10 percent per frame.
        angle = Mathf.Lerp(lastAngle, angle, smooth * Time.fixedDeltaTime);
        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        lastAngle = angle;
    }
}
