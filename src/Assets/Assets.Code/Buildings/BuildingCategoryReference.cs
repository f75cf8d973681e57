/*
 * Holds an inspector-assigned array of building prefabs for one category.
 */
using UnityEngine;

public class BuildingCategoryReference : MonoBehaviour
{
    public GameObject[] prefabs;
}
