// Stand-in for Unity Standard Assets' CombineChildren: merges the children's meshes for drawing only, which nothing here draws.
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
}
