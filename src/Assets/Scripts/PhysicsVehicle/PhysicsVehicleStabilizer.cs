/*
 * Applies torque every physics step to turn the vehicle's up axis toward the normal of the Road or
 * Ground below. When nothing is hit, the target is world up. The up axis used is projected ahead
 * by the current spin, which damps the motion. `smooth` eases changes of normal.
 */
using UnityEngine;

public class PhysicsVehicleStabilizer : PhysicsVehicleComponent
{
    public Vector3 offset = new Vector3();
    public float stability = 90.0f;
    public float speed = 700.0f;

    public float smooth = 0;

    private Vector3 normal;

    private void Start()
    {
        normal = Vector3.up;
    }

    void FixedUpdate()
    {
        int mask = 1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("Ground");
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0) + transform.TransformDirection(offset), Vector3.down), out hit, Mathf.Infinity, mask))
        {
            normal = smooth != 0 ? Vector3.Lerp(normal, hit.normal, Time.fixedDeltaTime * smooth) : hit.normal;
        }
        else
        {
            normal = Vector3.up;
        }

        // The spin is in degrees and scaled by `stability`/`speed`, so the defaults give 90/700.
        Vector3 normalCurrent = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;
        Vector3 cr = transform.InverseTransformDirection(Vector3.Cross(normalCurrent, normal));


        rigidbody.AddRelativeTorque(cr * speed * speed);
    }
}
