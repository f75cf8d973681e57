/*
 * Once update is set, moves this object from start to destination over about 0.7 seconds while
 * turning it to face against destination's forward, then puts it back at start one second after it
 * arrives. Separately, every frame its child renderer is shown only while the player is within
 * distance and facing roughly the same way as this object.
 */
using UnityEngine;

public class BoatBridge : MonoBehaviour {

    public bool update = false;
    public Transform start;
    public Transform destination;
    public float distance = 15;

    private GameObject player;
    private Renderer m_renderer;
    private float m_time = 0;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        m_renderer = GetComponentInChildren<Renderer>();
    }

    void CreateObject()
    {
        update = true;
    }
    
	void Update ()
    {
        if(update)
        {
            m_time += Time.deltaTime;

			// lerp reaches 1 at 0.7 seconds and Vector3.Lerp clamps above 1, so the position lands
			// exactly on destination and the equality check below can pass; the rotation factor is
			// tripled, so turning finishes at about 0.23 seconds.
			float lerp = m_time/0.7f;

            transform.position = Vector3.Lerp(start.position, destination.position, lerp);
			transform.rotation = Quaternion.Slerp(start.rotation,Quaternion.LookRotation(-destination.forward),(lerp)*3);

            if (transform.position == destination.position)
            {                
                update = false;
                m_time = 0;
                Invoke("Reset", 1);
            }           
        }

        // A dot product above zero means the player's forward and this object's forward are less
        // than 90 degrees apart.
        if (Vector3.Distance(transform.position, player.transform.position) < distance && Vector3.Dot(player.transform.forward,this.transform.forward) > 0)
        {
            m_renderer.enabled = true;
        }
        else
        {            
            m_renderer.enabled = false;
        }
    }

    void Reset()
    {
        transform.position = start.position;
    }
}
