/*
 * Switches the sharks in SharkPrefabs from circling to reacting when a rescue begins here. Each
 * shark is detached. Odd-indexed sharks patrol toward a point near this object, and each even
 * index schedules SharkAttack. The attack makes the first shark turn toward this position and
 * drift over it while its jump animation plays at half speed for delay seconds. After that, patrol
 * and water following are restored.
 */
using UnityEngine;
using System.Collections;

public class SharkBehaviors : MonoBehaviour 
{

	public GameObject[] SharkPrefabs;
	private Patrol[] patrol;
	private CircleBehavior[] circleBehavior;
	public float time;
	public float delay = 1f;

	void Awake () 
	{
		patrol = new Patrol[SharkPrefabs.Length];
		circleBehavior = new CircleBehavior[SharkPrefabs.Length];
		for(int i = 0; i < SharkPrefabs.Length; i++)
		{
			patrol[i] = SharkPrefabs[i].GetComponent<Patrol>();
			circleBehavior[i] = SharkPrefabs[i].GetComponent<CircleBehavior>();
		}
	}
	
	void OnBeginRescue(Rescuer rescuer)
	{
		for(int i = 0; i < patrol.Length; i++)
		{
			circleBehavior[i].transform.parent = null;
			
			if(i % 2 == 0)
			{
				// Every scheduled SharkAttack jumps the shark at index 0.
				Invoke("SharkAttack", 1.6f);
			}
			else
			{
				circleBehavior[i].enabled = false;
				patrol[i].enabled = true;
				// For example, a shark 20 units east of here gets a destination 5 units east of
				// here.
				patrol[i].destination = this.transform.position + (patrol[i].transform.position - this.transform.position).normalized * 5;
			}
		}
	}
	
	void SharkAttack()
	{
		StartCoroutine(JumpShark(0));
	}
	
	IEnumerator JumpShark(int index)
	{
		time = 0;
		AboveWaterObject waterObject = SharkPrefabs[index].GetComponent<AboveWaterObject>();
		Animator anim = SharkPrefabs[index].GetComponent<Animator>();
		circleBehavior[index].enabled = false;
		waterObject.enabled = false;
		anim.speed = 0.5f;
		anim.SetBool("jump", true);
		
		
		// time is reset at the start of each jump and advanced by frame time. Lerping by
		// Time.deltaTime covers only a small part of the distance each frame.
		while(delay > time)
		{
			time += Time.deltaTime;
			Vector3 lookAt = (this.transform.position - SharkPrefabs[index].transform.position).normalized;
			SharkPrefabs[index].transform.forward = Vector3.Lerp(SharkPrefabs[index].transform.forward, new Vector3(lookAt.x, 0, lookAt.z), 5f * Time.deltaTime);
			Vector3 newPos = new Vector3(transform.position.x, SharkPrefabs[index].transform.position.y, transform.position.z);
			SharkPrefabs[index].transform.position = Vector3.Lerp(SharkPrefabs[index].transform.position, newPos , Time.deltaTime);
			yield return 0;
		}
		anim.SetBool("jump", false);
		anim.speed = 1;
		patrol[index].enabled = true;
		waterObject.enabled = true;
		// Stops every coroutine on this component, including jumps started by later invokes.
		StopAllCoroutines();
	}
	
}
