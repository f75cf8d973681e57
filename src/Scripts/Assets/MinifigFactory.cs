/*
 * Loads minifig definitions from an XML text asset, indexes material and accessory assets by name,
 * and builds minifig GameObjects from them. Awake does the work in a fixed order: name indexes
 * first, then loading the data and merging its unlock flags with the saved User state, then the
 * customization lists, which read that merged state, and finally a shuffled list of unlocked
 * minifigs. The Create methods instantiate a prefab, and Outfit applies the material and spawns
 * accessories, which attach themselves via SendMessage. The customization getters expose, per
 * gender and body part, the lists of material or accessory names by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MinifigFactory : SingletonBehaviour<MinifigFactory>
{
    public TextAsset asset;
    public GameObject minifig;
    public GameObject minifigCustomizable;
    public Material[] materials;
    public GameObject[] accessories;

    /// <summary>
    /// Position of the next entry in m_shuffleList. CreateRandom resets it to 0 before returning.
    /// </summary>
    private int m_shuffleListIndex;
    /// <summary>
    /// Keyed by the name attribute from the XML. The Add in Awake throws if two entries share a
    /// name.
    /// </summary>
    private Dictionary<string, MinifigData> m_minifigs = new Dictionary<string, MinifigData> ();
    private Dictionary<string, Material> m_materials = new Dictionary<string, Material> ();
    private Dictionary<string, GameObject> m_accessories = new Dictionary<string, GameObject> ();
    /// <summary>
    /// Outer index is a MinifigGender value, inner index a MinifigPart. Each list holds material
    /// names, and InitializeCustomization allocates the inner arrays.
    /// </summary>
    private List<string>[][] m_customizationParts = new List<string>[Enum.GetValues (typeof(MinifigGender)).Length][];
    /// <summary>
    /// Outer index is a MinifigGender value, inner index an AccessoryType. Each list holds
    /// accessory prefab names, starting with the "empty" entry for every type except Head.
    /// </summary>
    private List<string>[][] m_customizationAccessories = new List<string>[Enum.GetValues (typeof(MinifigGender)).Length][];
    private List<MinifigData> m_shuffleList = new List<MinifigData> ();

    override protected void Awake ()
    {
        base.Awake ();

        // Materials
        if (null != materials) {
            for (int m = 0; m < materials.Length; m++) {
                // Keyed by asset name. A later entry with the same name overwrites an earlier one
                // instead of throwing.
                m_materials [materials [m].name] = materials [m];
            }
            // After copying, lookups go only through the dictionary, and the inspector array is
            // dropped.
            materials = null;
        }

        // Accessories
        if (null != accessories) {
            for (int i = 0; i < accessories.Length; i++) {
                m_accessories [accessories [i].name] = accessories [i];
            }
            accessories = null;
        }

        // Minifigs
        if (null != asset) {
            // Load returns null only for a null asset, which this branch has already excluded.
            MinifigData[] data = MinifigLoader.Load (asset);
            for (int i = 0; i < data.Length; i++) {
                // A minifig counts as unlocked if either the XML flag or the saved User state says
                // so. The result is written back to both, so the two agree from here on.
                if (data [i].unlocked || User.instance.GetMinifigUnlocked (data [i].name)) {
                    data [i].unlocked = true;
                    User.instance.SetMinifigUnlocked (data [i].name, true);
                }
                m_minifigs.Add (data [i].name, data [i]);
            }
            // Must run after the loop, because it filters on User.GetMinifigUnlocked, which the
            // loop has just updated.
            InitializeCustomization (data);
        }

        // shuffle list
        m_shuffleList = new List<MinifigData> ();
        foreach (var kvp in m_minifigs) {
            if (kvp.Value.unlocked) {
                m_shuffleList.Add (kvp.Value);
            }
        }
        // The order is randomized here once, and again every time CreateRandom finishes a pass.
        m_shuffleList.Shuffle ();
        m_shuffleListIndex = 0;
    }

    /// <summary>
    /// Instantiates one object for every loaded minifig, locked or not, in dictionary enumeration
    /// order.
    /// </summary>
    public GameObject[] CreateAll ()
    {
        List<MinifigData> data = new List<MinifigData> ();
        foreach (var kvp in m_minifigs) {
            data.Add (kvp.Value);
        }
        GameObject[] furnitures = new GameObject[data.Count];
        for (int i = 0; i < data.Count; i++) {
            furnitures [i] = Create (data [i]);
        }
        return furnitures;
    }

    public GameObject[] CreateAllUnlockedExceptThisOne (string minifigName)
    {
        List<MinifigData> data = new List<MinifigData> ();
        foreach (var kvp in m_minifigs) {
            if (kvp.Value.unlocked) {
                // A null or empty name excludes nothing, so the result matches CreateAllUnlocked.
                if (string.IsNullOrEmpty (minifigName) || kvp.Key != minifigName)
                    data.Add (kvp.Value);
            }
        }
        GameObject[] furnitures = new GameObject[data.Count];
        for (int i = 0; i < data.Count; i++) {
            furnitures [i] = Create (data [i]);
        }
        return furnitures;
    }

    public GameObject[] CreateAllUnlocked ()
    {
        List<MinifigData> data = new List<MinifigData> ();
        foreach (var kvp in m_minifigs) {
            if (kvp.Value.unlocked) {
                data.Add (kvp.Value);
            }
        }
        GameObject[] furnitures = new GameObject[data.Count];
        for (int i = 0; i < data.Count; i++) {
            furnitures [i] = Create (data [i]);
        }
        return furnitures;
    }

    /// <summary>
    /// Fills count slots by walking the shuffled unlocked list. When it reaches the end, it resets
    /// to 0 and reshuffles, so a minifig repeats only after every other one has been used in that
    /// pass. The reset and reshuffle also run after the final pass, so every call starts a fresh
    /// order. Example: with 3 unlocked and count 4, it creates entries 0, 1 and 2 of one order,
    /// then entry 0 of a reshuffled order. A count of 0 returns an empty array.
    /// </summary>
    public GameObject[] CreateRandom (int count)
    {
        // With no unlocked minifigs the inner loop could never advance offset, so this return is
        // what keeps the while loop from spinning forever.
        if (0 >= m_shuffleList.Count) {
            return new GameObject[0];
        }
        GameObject[] furnitures = new GameObject[count];
        int offset = 0;
        while (offset < count) {
            for (; m_shuffleListIndex < m_shuffleList.Count && offset < count; offset++) {
                furnitures [offset] = Create (m_shuffleList [m_shuffleListIndex]);
                m_shuffleListIndex++;
            }
            m_shuffleListIndex = 0;
            m_shuffleList.Shuffle ();
        }
        return furnitures;
    }

    /// <summary>
    /// Logs and returns null for an unknown name instead of throwing.
    /// </summary>
    public GameObject Create (string name)
    {
        if (m_minifigs.ContainsKey (name)) {
            return Create (m_minifigs [name]);
        }
        Debug.LogError ("MinifigFactory: Missing minifig '"+name+"'");
        return null;
    }

    public GameObject Create (MinifigData data)
    {
        // Spawns the plain minifig prefab at the origin and then dresses it according to data.
        GameObject obj = (GameObject)Instantiate (minifig, Vector3.zero, Quaternion.identity);
        Outfit (obj, data);
        return obj;
    }
    
    /// <summary>
    /// Sets the shared material on every SkinnedMeshRenderer under obj. Then, only if obj's root
    /// has an Animator, it instantiates each named accessory and sends it an Attach message with
    /// that Animator. If the material name is unknown, the method logs and returns before doing
    /// either step.
    /// </summary>
    public void Outfit (GameObject obj, MinifigData data)
    {
        if (!m_materials.ContainsKey (data.material)) {
            Debug.LogError ("MinifigFactory: Missing material '"+data.material+"'");
            return;
        }

        // Fetch material
        SkinnedMeshRenderer[] SMRs = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < SMRs.Length; i++) {
            SMRs[i].sharedMaterial = m_materials[data.material];
        }   

        Animator root = obj.GetComponent<Animator>();
        if (null != root) {

            // Add accessories
            for (int i = 0; i < data.accessories.Length; i++) {
                // Blank accessory names are skipped silently. Unknown names are logged and
                // skipped, and the rest of the list still gets processed.
                if (string.IsNullOrEmpty (data.accessories [i].name)) {
                    continue;
                }
                if (!m_accessories.ContainsKey (data.accessories [i].name)) {
                    Debug.LogError ("MinifigFactory: Missing accessory '"+data.accessories [i].name+"'");
                    continue;
                }
                GameObject clone = (GameObject)Instantiate (m_accessories [data.accessories [i].name]);
                if (!string.IsNullOrEmpty (data.accessories [i].type)) {
                    // A type string in the data overrides the type set on the prefab's
                    // MinifigAccessory. This relies on that component being present on the clone.
                    clone.GetComponent<MinifigAccessory> ().SetTypeFromString (data.accessories [i].type);
                }
                // With DontRequireReceiver, a clone that has no Attach handler stays loose in the
                // scene and raises no error.
                clone.SendMessage ("Attach", root, SendMessageOptions.DontRequireReceiver);
            }   
        }
    }

    /// <summary>
    /// Dresses a rig that already exists, from its root transform and renderers. For each accessory
    /// it looks up a bone whose name contains a fixed substring chosen by the accessory's type,
    /// then sends AttachToBone with that bone.
    /// </summary>
    public void Outfit (Transform root, SkinnedMeshRenderer[] renderers, MinifigData data)
    {
        if (!m_materials.ContainsKey (data.material)) {
            Debug.LogError ("MinifigFactory: Missing material '"+data.material+"'");
            return;
        }

        // Fetch material
        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].sharedMaterial = m_materials[data.material];
        }

        // Add accessories
        for (int i = 0; i < data.accessories.Length; i++) {
            if (string.IsNullOrEmpty (data.accessories [i].name)) {
                continue;
            }
            if (!m_accessories.ContainsKey (data.accessories [i].name)) {
                Debug.LogError ("MinifigFactory: Missing accessory '"+data.accessories [i].name+"'");
                continue;
            }
            GameObject clone = (GameObject)Instantiate (m_accessories [data.accessories [i].name]);
            if (!string.IsNullOrEmpty (data.accessories [i].type)) {
                clone.GetComponent<MinifigAccessory> ().SetTypeFromString (data.accessories [i].type);
            }

            Transform bone = null;
            // The type is read after SetTypeFromString, so an override from the data decides which
            // bone is used. Any type without a case here leaves bone null.
            switch (clone.GetComponent<MinifigAccessory> ().type) {
            case AccessoryType.Head: 
                bone = root.SearchContains ("head");
                break;
            case AccessoryType.Body: 
                bone = root.SearchContains ("spine");
                break;
            case AccessoryType.LeftFoot: 
                bone = root.SearchContains ("l foot");
                break;
            case AccessoryType.LeftHand: 
                bone = root.SearchContains ("l forearm");
                break;
            case AccessoryType.RightFoot: 
                bone = root.SearchContains ("r foot");
                break;
            case AccessoryType.RightHand: 
                bone = root.SearchContains ("r forearm");
                break;
            }
            // A clone with no matching bone is destroyed rather than left unattached.
            if (null == bone) {
                Destroy (clone);
                continue;
            }
            clone.SendMessage ("AttachToBone", bone, SendMessageOptions.DontRequireReceiver);
        }   
    }

    /// <summary>
    /// Entries for which IsDefault returns true are skipped, so the result can be shorter than
    /// data.
    /// </summary>
    public GameObject[] CreateCustom (CustomMinifigData[] data)
    {
        List<GameObject> clones = new List<GameObject> ();
        for (int i = 0; i < data.Length; i++) {
            if (!data [i].IsDefault ()) {
                clones.Add (CreateCustom (data [i]));
            }
        }
        return clones.ToArray ();
    }

    public GameObject CreateCustom (CustomMinifigData data)
    {
        // Instantiates the customizable prefab and lets its CustomMinifig component build itself
        // from data.
        GameObject obj = GameObject.Instantiate (minifigCustomizable) as GameObject;
        CustomMinifig custom = obj.GetComponent<CustomMinifig> ();
        custom.Import (data);
        return obj;
    }

    /// <summary>
    /// Builds the per-gender customization lists from unlocked minifigs only. Each distinct head,
    /// body or legs name contributes the material of the first minifig that uses it. Each distinct
    /// accessory name with a known prefab contributes that name under its prefab's type.
    /// </summary>
    private void InitializeCustomization (MinifigData[] minifigs)
    {
        HashSet<string>[] setParts = new HashSet<string>[Enum.GetValues (typeof(MinifigPart)).Length];
        HashSet<string> setAccessories = new HashSet<string> ();
        for (int i = 0; i < setParts.Length; i++) {
            setParts [i] = new HashSet<string> ();
        }

        // The loop stops one short of the gender count, so the last gender slot of
        // m_customizationParts gets no lists. The code below writes only to the Male and Female
        // slots.
        for (int i = 0; i < Enum.GetValues (typeof(MinifigGender)).Length-1; i++) {
            m_customizationParts [i] = new List<string> [Enum.GetValues (typeof(MinifigPart)).Length];
            for (int j = 0; j < m_customizationParts [i].Length; j++) {
                m_customizationParts [i] [j] = new List<string> ();
            }
        }

        // contient les indexes vides
        for (int i = 0; i < m_customizationAccessories.Length; i++) {
            // Index 0 of every non-Head list is "empty", so an index of 0 selects no accessory for
            // those slots. Head lists start with no entries.
            m_customizationAccessories [i] = new List<string> [Enum.GetValues (typeof(AccessoryType)).Length];
            for (int j = 0; j < m_customizationAccessories [i].Length; j++) {
                m_customizationAccessories [i] [j] = new List<string> ();
                if (j != (int)AccessoryType.Head) {
                    m_customizationAccessories [i] [j].Add ("empty");
                }
            }
        }

        for (int i = 0; i < minifigs.Length; i++) {
            MinifigData data = minifigs [i];
            // Reads the User state rather than data.unlocked. Awake has already made the two agree
            // before this runs.
            if (!User.instance.GetMinifigUnlocked (data.name)) {
                continue;
            }

            // parts
            if (!setParts [(int)MinifigPart.Head].Contains (data.customization.head.name)) {
                setParts [(int)MinifigPart.Head].Add (data.customization.head.name);
                MinifigGender headGender = GetGender (data.customization.head.gender);
                // A part with no M or F gender is added to both the Male and the Female lists.
                if (headGender == MinifigGender.Universel) {
                    m_customizationParts [(int)MinifigGender.Male] [(int)MinifigPart.Head].Add (data.material);
                    m_customizationParts [(int)MinifigGender.Female] [(int)MinifigPart.Head].Add (data.material);
                } else {
                    m_customizationParts [(int)headGender] [(int)MinifigPart.Head].Add (data.material);
                }
            }
            if (!setParts [(int)MinifigPart.Body].Contains (data.customization.body.name)) {
                setParts [(int)MinifigPart.Body].Add (data.customization.body.name);
                MinifigGender bodyGender = GetGender (data.customization.body.gender);
                if (bodyGender == MinifigGender.Universel) {
                    m_customizationParts [(int)MinifigGender.Male] [(int)MinifigPart.Body].Add (data.material);
                    m_customizationParts [(int)MinifigGender.Female] [(int)MinifigPart.Body].Add (data.material);
                } else {
                    m_customizationParts [(int)bodyGender] [(int)MinifigPart.Body].Add (data.material);
                }
            }
            if (!setParts [(int)MinifigPart.Legs].Contains (data.customization.legs.name)) {
                setParts [(int)MinifigPart.Legs].Add (data.customization.legs.name);
                MinifigGender legsGender = GetGender (data.customization.legs.gender);
                if (legsGender == MinifigGender.Universel) {
                    m_customizationParts [(int)MinifigGender.Male] [(int)MinifigPart.Legs].Add (data.material);
                    m_customizationParts [(int)MinifigGender.Female] [(int)MinifigPart.Legs].Add (data.material);
                } else {
                    m_customizationParts [(int)legsGender] [(int)MinifigPart.Legs].Add (data.material);
                }
            }

            // accessories
            foreach (AccessoryData accessory in data.accessories) {
                if (!setAccessories.Contains (accessory.name)) {
                    // Names without a loaded prefab are not put into the set, so later occurrences
                    // are checked again and skipped again.
                    if (!m_accessories.ContainsKey (accessory.name)) {
                        continue;
                    }
                    setAccessories.Add (accessory.name);
                    MinifigGender gender = GetGender (accessory.gender);
                    // The slot comes from the prefab's MinifigAccessory type, not from the type
                    // attribute in the XML.
                    AccessoryType type = m_accessories [accessory.name].GetComponent<MinifigAccessory> ().type;
                    if (gender == MinifigGender.Universel) {
                        m_customizationAccessories [(int)MinifigGender.Male] [(int)type].Add (accessory.name);
                        m_customizationAccessories [(int)MinifigGender.Female] [(int)type].Add (accessory.name);
                    } else {
                        m_customizationAccessories [(int)gender] [(int)type].Add (accessory.name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Any other value, including null, maps to Universel.
    /// </summary>
    public MinifigGender GetGender (string gender)
    {
        if ("M" == gender)
            return MinifigGender.Male;
        if ("F" == gender)
            return MinifigGender.Female;
        return MinifigGender.Universel;
    }

    public bool Exists (string minifig)
    {
        return m_minifigs.ContainsKey (minifig);
    }

    public int GetCustomizationMaterialCount (MinifigGender gender, MinifigPart part)
    {
        int index = (int)part;
        // Only the part index is range-checked, and it returns -1 when out of range. An invalid
        // gender still throws.
        if (index < 0 || index >= m_customizationParts [(int)gender].Length)
            return -1;
        return m_customizationParts [(int)gender] [(int)part].Count;
    }


    public int GetIndexForCustomizationMaterial (MinifigGender gender, MinifigPart part, string material)
    {
        int index = (int)part;
        if (index < 0 || index >= m_customizationParts [(int)gender].Length)
            return -1;
        // Returns -1 when the material name is not in the list.
        return Array.IndexOf<string> (m_customizationParts [(int)gender] [(int)part].ToArray (), material);
    }

    public Material GetCustomizationMaterial (MinifigGender gender, MinifigPart part, int index)
    {
        // Returns null for an out-of-range index or for a name with no loaded Material.
        if (index < 0 || index >= m_customizationParts [(int)gender] [(int)part].Count)
            return null;
        string material = m_customizationParts [(int)gender] [(int)part] [index];
        if (m_materials.ContainsKey (material)) {
            return m_materials [material];
        }
        return null;
    }

    public int GetCustomizationAccessoryCount (MinifigGender gender, AccessoryType type)
    {
        // Has no range checks, so an invalid gender or type throws.
        return m_customizationAccessories [(int)gender] [(int)type].Count;
    }


    public int GetIndexForCustomizationAccessory (MinifigGender gender, AccessoryType type, string accessory)
    {
        return Array.IndexOf<string> (m_customizationAccessories [(int)gender] [(int)type].ToArray (), accessory);
    }

    public GameObject GetCustomizationAccessory (MinifigGender gender, AccessoryType type, int index)
    {
        // The "empty" entry returns null here unless a prefab named "empty" was loaded, because
        // the lookup then finds no match.
        if (index >= m_customizationAccessories [(int)gender] [(int)type].Count || index < 0)
            return null;
        string accessory = m_customizationAccessories [(int)gender] [(int)type] [index];
        if (m_accessories.ContainsKey (accessory)) {
            return m_accessories [accessory];
        }
        return null;
    }
}
