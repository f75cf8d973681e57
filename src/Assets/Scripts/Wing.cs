using UnityEngine;

public class Wing : MonoBehaviour {

    public float liftCoefficient = 0.0f;

    private void FixedUpdate() {
        rigidbody.AddForceAtPosition(transform.up * liftCoefficient * rigidbody.velocity.sqrMagnitude, transform.position);
    }
}
