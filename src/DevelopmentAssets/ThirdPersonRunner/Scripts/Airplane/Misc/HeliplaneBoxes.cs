/*
 * Follows target's position every LateUpdate. On a SetHidden message, such as the ones CargoHold
 * sends, it toggles the child skinned mesh renderers and returns each direct child to its local
 * origin with identity rotation.
 */
using UnityEngine;

public class HeliplaneBoxes : MonoBehaviour 
{
	public Transform target;
	
	private SkinnedMeshRenderer[] m_skinnedMeshRenderers;
	
	void Awake()
	{
		// The renderers are cached once, so ones added later are not toggled.
		m_skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
	}
	
	void LateUpdate()
	{
		transform.position = target.position;
	}	
	
	void SetHidden(bool e)
	{
		foreach (SkinnedMeshRenderer renderer in m_skinnedMeshRenderers)
		{
			renderer.enabled = !e;
		}
		Reset();
	}
	
	void Reset()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).transform.position 		= Vector3.zero;
			transform.GetChild(i).transform.localPosition 	= Vector3.zero;
			transform.GetChild(i).transform.localRotation 	= Quaternion.identity;
		}
	}
}
