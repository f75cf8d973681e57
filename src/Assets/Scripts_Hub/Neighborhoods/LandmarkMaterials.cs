/*
 * Turns the inspector materials array into a dictionary keyed by exact material name at Awake, for
 * LandmarkVisual to look up. Null entries and repeated names are skipped, so the first material
 * listed under a name wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class LandmarkMaterials : MonoBehaviour {

    public Material[] materials;
    public Dictionary<string, Material> mats = new Dictionary<string, Material>();

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        for (int i = 0; i < materials.Length; ++i)
        {
            if (materials[i] != null && !mats.ContainsKey(materials[i].name))
                mats.Add(materials[i].name, materials[i]);
        }
        materials = null;
    }
}
