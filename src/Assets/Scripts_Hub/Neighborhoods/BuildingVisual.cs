/*
 * Builds lookups of the unlocked and locked building materials, keyed by lowercase name, from the
 * inspector arrays at Awake, for NeighborhoodBuildings to pick from by name. The arrays are
 * dropped afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingVisual : MonoBehaviour {

    public Material[] UnlockedMaterials;
    public Material[] LockedMaterials;
    public Material unlockedStuds;
    public Material lockedStuds;

    [HideInInspector]
	public Dictionary<string, Material> m_unlocked = new Dictionary<string, Material>();
    [HideInInspector]
	public Dictionary<string, Material> m_locked = new Dictionary<string, Material>();

    private void Awake()
    {
        InitializeMaterials();
    }

    void InitializeMaterials()
    {
		for(int i = 0; i < UnlockedMaterials.Length; ++i)
		{
            // Add throws on duplicate keys, so two materials whose names differ only in case, such
            // as Mat_A and mat_a, cannot both be listed.
            m_unlocked.Add(UnlockedMaterials[i].name.ToLower(), UnlockedMaterials[i]);
		}
		UnlockedMaterials = null;
		
		for(int j = 0; j < LockedMaterials.Length; ++j)
		{
            m_locked.Add(LockedMaterials[j].name.ToLower(), LockedMaterials[j]);
		}
		LockedMaterials = null;
    }
}
