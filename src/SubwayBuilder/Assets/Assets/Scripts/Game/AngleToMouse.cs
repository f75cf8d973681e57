/*
 * Each physics step, pitches this object toward the point under a cursor: the live mouse, or in
 * drag mode a virtual point starting at screen centre and moved by mouse deltas while the left
 * button is held. A main-camera ray through it is cast against mask; locked mode ignores hits and
 * eases toward -lockAngle.
 */
using UnityEngine;

public class AngleToMouse : MonoBehaviour 
{
    public LayerMask mask;
    public bool locked;
    public bool dragMode;
    public float smooth = 5f;
    Vector3 input;
    Vector3 lastPosition;
    public float lockAngle = 30;
    public float margin = .1f;

    void Start()
    {
        input = new Vector3(Screen.width/2,Screen.height/2,0);
        lastPosition = Input.mousePosition;
    }
    void FixedUpdate()
    {
        if(dragMode)
        {
            if(Input.GetMouseButton(0))
            {
                input += Input.mousePosition - lastPosition;
            } 
            // Updated even without the button held, so a later press adds no jump from earlier
            // mouse moves.
            lastPosition = Input.mousePosition;
            input.x = Mathf.Clamp(input.x,0,Screen.width);
            input.y = Mathf.Clamp(input.y,0,Screen.height);
        }
        else input = Input.mousePosition;

        if(Camera.main!=null)
        {
            Ray viewerRay = Camera.main.ScreenPointToRay(input);
            if(!locked)
            {
                RaycastHit hit;
                if(Physics.Raycast(viewerRay,out hit,float.PositiveInfinity,mask.value))
                {
                    Vector3 position = hit.point;
                    Vector3 positionParallel = position;
                    positionParallel.y = transform.position.y;
                    // Only a negative winding from MathUtil.AngleDirection tilts the object, by
                    // the angle between the hit-to-object vector and its copy at the object's own
                    // height; otherwise it eases back to zero pitch.
                    float winding = MathUtil.AngleDirection((transform.position - position), (transform.position-positionParallel), Vector3.Cross(viewerRay.direction,Vector3.up)); 
                    float angle = (winding < 0)?-Vector3.Angle(transform.position-position,transform.position-positionParallel):0;
                    transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.Euler(angle,0,0),Time.deltaTime * smooth);
                }
            }
            else
            {
                transform.localRotation = Quaternion.Slerp(transform.localRotation,Quaternion.Euler(-lockAngle,0,0),Time.deltaTime * smooth);
            }
        }
    }
}
