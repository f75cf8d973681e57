/*
 * Steers a Runner at random by resetting its directionWeight every changeTime seconds, starting at
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class TurnBot : MonoBehaviour
{
	public float changeTime = 1.0f;
	public bool rightBias = false;
	public bool allowStraight = true;
	Runner m_runner;

	// Use this for initialization
	void Awake()
	{
		m_runner = this.gameObject.GetComponent<Runner>();

		InvokeRepeating("ChangeWeight", 0, changeTime);
	}
	
	void ChangeWeight()
	{
        if (allowStraight)
        {
            // Random.Range(0, bias) minus one, clamped, gives -1, 0 or 1: each is equally likely
            // with bias 3, while bias 10 gives 1 eight times in ten.
            int bias = rightBias ? 10 : 3;
            m_runner.directionWeight = Mathf.Clamp(Random.Range(0, bias)-1, -1, 1);
        }
        else
        {
            m_runner.directionWeight = Random.Range(0, 2);
            if (m_runner.directionWeight == 0) m_runner.directionWeight = -1;
        }
	}
}
