using UnityEngine;
using System.Collections.Generic;

public class FadeWhenNearCamera : MonoBehaviour
{
	public Shader shader;
	public Shader grayscaleShader;

	private bool m_faded = false;
	private Dictionary<Material, Shader> m_shaders = new Dictionary<Material, Shader>();

	public void UpdateFade(Vector3 pos, float sqrRadius)
	{
		bool near = (transform.position - pos).sqrMagnitude < sqrRadius;
		if (near == m_faded)
		{
			return;
		}
		m_faded = near;

		if (near)
		{
			m_shaders.Clear();
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				foreach (Material m in r.materials)
				{
					if (null == m || m_shaders.ContainsKey(m))
					{
						continue;
					}
					m_shaders[m] = m.shader;
					m.shader = m.name.Contains("_grayscale") ? grayscaleShader : shader;
				}
			}
		}
		else
		{
			foreach (KeyValuePair<Material, Shader> pair in m_shaders)
			{
				if (pair.Key)
				{
					pair.Key.shader = pair.Value;
				}
			}
			m_shaders.Clear();
		}
	}
}
