using UnityEngine;

public class Garage : MonoBehaviour {
}
