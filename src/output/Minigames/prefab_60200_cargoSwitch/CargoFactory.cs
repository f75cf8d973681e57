using UnityEngine;

public class CargoFactory : SingletonBehaviour<CargoFactory> 
{
	public GameObject lotPrefab;
	
	public float radius = 2f;
	
	public GameObject CreateLot()
	{
		if (null != lotPrefab)
		{
			return Instantiate(lotPrefab) as GameObject;
		}
		
		GameObject lotObject = new GameObject("CargoLot");
		
		SphereCollider sphere = lotObject.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = radius;
		
		lotObject.AddComponent<CargoLot>();
		
		return lotObject;
	}
}
