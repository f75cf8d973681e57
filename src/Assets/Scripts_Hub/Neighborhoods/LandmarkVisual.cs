/*
 * When SetupBuildings is broadcast, swaps each material slot of every child MeshRenderer between
 * its normal and grayscale variant, taken from the LandmarkMaterials found in the scene. A base
 * name is derived from the material's current name. Unlocking looks up that base name and locking
 * looks up base + "_grayscale". Slots with no match keep their current material.
 */
using UnityEngine;

public class LandmarkVisual : MonoBehaviour
{
    private LandmarkMaterials m_materials;
    private MeshRenderer[] m_renderer;

    private void Awake()
    {
        m_materials = FindObjectOfType(typeof(LandmarkMaterials)) as LandmarkMaterials;
        m_renderer = GetComponentsInChildren<MeshRenderer>(); 
    }

    private void SetupBuildings(bool active)
    {
        for (int i = 0; i < m_renderer.Length; ++i)
        {
            // Reading Renderer.materials gives per-renderer instances whose names end in "
            // (Instance)"; the parsing below relies on that suffix.
            Material[] mats = new Material[m_renderer[i].materials.Length];
            for (int j = 0; j < m_renderer[i].materials.Length; ++j)
            {
                string name = string.Empty;
                // For example, "mat_house_grayscale (Instance)" splits on '_' into mat, house and
                // "grayscale (Instance)". The last part is dropped and the rest is rejoined as
                // "mat_house".
                if (m_renderer[i].materials[j].name.Contains("_grayscale"))
                {
                    string[] keywords = m_renderer[i].materials[j].name.Split('_');
                    for (int k = 0; k < keywords.Length - 1; ++k)
                    {
                        name += keywords[k];
                        if (keywords.Length - 2 != k)
                        {
                            name += "_";
                        }
                    }
                }
                else
                {
                    // For example, "mat_house (Instance)" gives "mat_house" once the last word is
                    // dropped. A name with spaces, such as "mat house (Instance)", becomes
                    // "mat_house". Any word equal to "Instance" is skipped.
                    string[] keywords = m_renderer[i].materials[j].name.Split(' ');
                    for (int k = 0; k < keywords.Length - 1; ++k)
                    {
                        if (keywords[k] != "Instance")
                        {
                            name += keywords[k];
                            if (keywords.Length - 2 != k)
                            {
                                name += "_";
                            }
                        }
                    }
                }

                if (active)
                {
                    if (m_materials.mats.ContainsKey(name))
                    {
                        mats[j] = m_materials.mats[name];
                    }
                    else
                    {
                        mats[j] = m_renderer[i].materials[j];
                    }
                }
                else
                {
                    if (m_materials.mats.ContainsKey(name + "_grayscale"))
                    {
                        mats[j] = m_materials.mats[name + "_grayscale"];
                    }
                    else
                    {
                        mats[j] = m_renderer[i].materials[j];
                    }
                }
            }
            // The whole array is assigned back, because changing elements of the array returned by
            // materials does not change the renderer.
            m_renderer[i].materials = mats;
        }
    }
}
