/*
 * At Awake, splits the child renderers into studs and other meshes. When SetupBuildings is
 * broadcast, each mesh gets one material from the scene's BuildingVisual, chosen by its parent
 * object's name, and each stud gets the shared locked or unlocked stud material. Does nothing when
 * the scene has no BuildingVisual.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighborhoodBuildings : MonoBehaviour {

    private BuildingVisual m_visual;
    private MeshRenderer[] m_renderer;
    private List<MeshRenderer> m_studsRenderer = new List<MeshRenderer>();
    private List<MeshRenderer> m_meshRenderer = new List<MeshRenderer>();

    private void Awake()
    {
        m_visual = FindObjectOfType(typeof(BuildingVisual)) as BuildingVisual;
        InitializeRenderer();
    }

    private void InitializeRenderer()
    {
        m_renderer = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < m_renderer.Length; ++i)
        {
            // This match is case-sensitive, so only renderer names containing lowercase "studs"
            // count as studs.
            if (m_renderer[i].name.Contains("studs"))
            {
                m_studsRenderer.Add(m_renderer[i]);
            }
            else
            {
                m_meshRenderer.Add(m_renderer[i]);
            }
        }
        m_renderer = null;
    }

    public void SetupBuildings(bool active)
    {
        if (m_visual == null)
            return;
						
		foreach(MeshRenderer mesh in m_meshRenderer)
		{
            // The first underscore segment of the parent's name is dropped and the rest is
            // lowercased. For example, "bldg_House_A" gives "house_a", and the unlocked key
            // becomes "mat_house_a".
            string[] splitName = mesh.transform.parent.name.Split('_');
            string name = string.Empty;
            for (int i = 1; i < splitName.Length; ++i)
            {
                name += splitName[i];
                if (splitName.Length - 1 != i)
                {
                    name += "_";
                }
            }
            name = name.ToLower();

			if(active)
			{
			    if(m_visual.m_unlocked.ContainsKey("mat_" + name))
			    {
			        // Meshes with no matching key keep their current materials; a match always
			        // leaves exactly one material, even on a mesh with several slots.
			        mesh.materials = new Material[1] { m_visual.m_unlocked["mat_" + name] };
			    }
			}
			else
            {
                // Locking also drops the last segment, so "house_a" becomes "house" and the key
                // becomes "mat_house_grayscale".
                string[] keywords = name.Split('_');
                string newName = string.Empty;
                for (int i = 0; i < keywords.Length - 1; ++i)
                {
                    newName += keywords[i];
                    if (keywords.Length - 2 != i)
                    {
                        newName += "_";
                    }
                }
                newName = newName.ToLower();
                if(m_visual.m_locked.ContainsKey("mat_" + newName + "_grayscale"))
                {
                    mesh.materials = new Material[1] { m_visual.m_locked["mat_" + newName + "_grayscale"] };
                }
            }
		}

        for(int i = 0; i < m_studsRenderer.Count; ++i)
        {
            if (active)
            {
                m_studsRenderer[i].materials = new Material[1] { m_visual.unlockedStuds };
            }
            else
            {
                m_studsRenderer[i].materials = new Material[1] { m_visual.lockedStuds };
            }
        }
    }
}
