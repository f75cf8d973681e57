/*
 * Steers the vehicle by dragging the mouse or a touch horizontally from the point where the press
 * started. The drag offset is scaled by a screen-width fraction, clamped to ±1, given a dead zone
 * and multiplied by sensitivity. The result is blended with the road controller's target direction
 * by assistance.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleVirtualJoystickInput : PhysicsVehicleComponent
{
    private PhysicsVehicleRoadController m_roadController;
    public float assistance = 0.0f;
    public bool dragging = false;

    /// <summary>
    /// Press position, used as the stick centre while the button is held.
    /// </summary>
    private Vector3 origin = Vector3.zero;
    private Vector3 delta = Vector3.zero;
    public float threshold = 0.2f;
    public float deadzone = 0.2f;
    public float sensitivity = 1.0f;

    void Awake()
    {
        m_roadController = GetComponent<PhysicsVehicleRoadController>();
    }

    void FixedUpdate()
    {
        assistance = Mathf.Clamp01(assistance);

        Vector2 axis = Vector2.zero;
        // Drag distance for full deflection, for example 1000 px width * 0.2 = 200 px.
        float pixels = Screen.width * this.threshold;
        
        if (Input.GetMouseButtonDown(0)) {
            origin = Input.mousePosition;
            // Moves the centre inward so a full drag in either direction still fits on screen.
            origin.x = Mathf.Clamp(origin.x, pixels, Screen.width - pixels);
        }

        if (Input.GetMouseButton(0)) {
            Vector3 next = Input.mousePosition;
            // Example: a 100 px drag to the right with a 200 px range gives 0.5.
            axis.x = Mathf.Clamp((next.x - origin.x) / pixels, -1.0f, 1.0f);
            axis.y = Mathf.Clamp((next.y - origin.y) / pixels, -1.0f, 1.0f);

            // Horizontal offset in pixels, capped at the full range and kept in the public field
            // delta.
            delta = axis * pixels;
            delta.y = 0.0f;
            delta = Vector3.ClampMagnitude(delta, pixels);

            // Small horizontal offsets count as no steering; sensitivity is applied after this
            // check.
            if (Mathf.Abs(axis.x) <= this.deadzone) {
                axis.x = 0.0f;
            }

            axis = axis * sensitivity;
            dragging = true;
        } else {
            axis = Vector2.zero;
            dragging = false;
        }

        Debug.Log(axis);
        Debug.Log(vehicle);

        // Same blend as the keyboard input: player share 1-assistance, road guidance share
        // assistance.
        vehicle.steering = axis.x * (1.0f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
    }
}
