/*
 * Keeps an object floating at a fixed offset above the water. Each physics step it eases its y
 * toward the ocean height at its x,z plus height. When no object tagged Ocean exists, it holds y
 * at height instead.
 */
using UnityEngine;
 
public class AboveWaterObject : MonoBehaviour
{
	public float height;
	public float smooth = 3.0f;
    private GameObject oceanGO;
	private Ocean ocean;

    void OnEnable()
    {
		// The tag lookup runs only while no Ocean has been cached, so re-enabling reuses the
		// earlier result.
		if( ocean == null )
		{
        	oceanGO = GameObject.FindGameObjectWithTag("Ocean");
		}
		if( oceanGO )
		{
        	ocean = oceanGO.GetComponent<Ocean>();
		}
    }

    void FixedUpdate()
    {
        Vector3 gp = transform.position;

        if (oceanGO)
        {
			// The lerp factor applies per step. With fixedDeltaTime 0.02 and smooth 3, y closes 6%
			// of the remaining gap each step.
			gp.y = Mathf.Lerp(gp.y, height + ocean.GetWaterHeightAtLocation(gp.x, gp.z) , Time.fixedDeltaTime * smooth);
            transform.position = gp;
        }
		else
		{
			gp = new Vector3( transform.position.x , height , transform.position.z);
			transform.position = gp;
		}			
    }
}
