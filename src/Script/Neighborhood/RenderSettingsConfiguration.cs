/*
 * Copies its inspector values into Unity's global RenderSettings when Start runs, in edit mode as
 * well as play mode. Later edits take effect only when Apply is called again.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class RenderSettingsConfiguration : MonoBehaviour 
{
	
	public bool useFog;
	public Color ambientLight = Color.gray;
	public FogConfiguration fog = new FogConfiguration();
	
	// Use this for initialization
	void Start () 
	{		
		Apply();
	}
	
	public void Apply()
	{
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.fog = useFog;
		RenderSettings.fogColor = fog.color;
		RenderSettings.fogMode = fog.mode;
		RenderSettings.fogDensity = fog.density;
		RenderSettings.fogStartDistance = fog.linearStart;
		RenderSettings.fogEndDistance = fog.linearEnd;
	}
}
