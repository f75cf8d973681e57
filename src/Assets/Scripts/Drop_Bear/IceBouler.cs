using UnityEngine;

[RequireComponent(typeof(Runner))]
[RequireComponent(typeof(Movement))]
public class IceBouler : MonoBehaviour {
	
	Runner m_runner;
	Rotate m_rotate;
	// Use this for initialization
	void Awake () {
		m_runner = GetComponent<Runner>();
		m_rotate = GetComponent<Rotate>();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_runner && m_rotate){
			if(m_runner.endOfTrack)
				m_rotate.speed = 0f;
		}
	}
}
