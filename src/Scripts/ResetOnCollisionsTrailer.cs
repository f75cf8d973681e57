using UnityEngine;

public class ResetOnCollisionsTrailer : MonoBehaviour
{
}
