using UnityEngine;

public class RespawnPoint : MonoBehaviour
{
}
