using UnityEngine;

public class TrainsTemplate : MonoBehaviour
{
	public TrainType type;
}
