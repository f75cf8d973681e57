/*
 * On Awake, hands this object's height and width to the FireBuildingFactory singleton.
 */
using UnityEngine;

public class FireBuilding : MonoBehaviour 
{
    public int height = 2;
    public int width = 2;

    void Awake () 
    {
        SingletonBehaviour<FireBuildingFactory>.instance.CreateBuilding (gameObject, height, width);
    }
}
