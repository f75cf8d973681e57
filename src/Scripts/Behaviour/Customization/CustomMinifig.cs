/*
 * Dresses a figure from per-gender lists in MinifigFactory. For each part and accessory type it
 * keeps an index into those lists, and it applies that index as a shared material on the part's
 * renderers or as a spawned accessory instance. Import turns stored names into indices and applies
 * them, and Export turns the indices back into names. Prev and Next cycle an index with
 * wraparound. Save stores an export in m_customMinifigData, which ResetCustom re-imports. Awake
 * must have filled m_parts before any Import or cycling call.
 */
using UnityEngine;

public class CustomMinifig : MonoBehaviour
{
	public SkinnedMeshRenderer[] head;
	public SkinnedMeshRenderer[] body;
	public SkinnedMeshRenderer[] legs;

	public string slotID;

	private Animator animator;
	
	private MinifigGender m_gender;

	public MinifigGender Gender
	{
		get { return m_gender; }
		set { m_gender = value; }
	}

	public CustomMinifigData m_customMinifigData;
	
	/// <summary>
	/// Renderer arrays indexed by MinifigPart and filled from the inspector arrays in Awake.
	/// </summary>
	public SkinnedMeshRenderer[][] m_parts = new SkinnedMeshRenderer[System.Enum.GetValues(typeof(MinifigPart)).Length][];
	/// <summary>
	/// Current index per part into the factory's material list for the current gender.
	/// </summary>
	private int[] m_partIndex = new int[System.Enum.GetValues(typeof(MinifigPart)).Length];
	private int[] m_accessoryIndex = new int[System.Enum.GetValues(typeof(AccessoryType)).Length];
	/// <summary>
	/// Live accessory instance per type, destroyed before a replacement is spawned.
	/// </summary>
	private GameObject[] m_accessories = new GameObject[System.Enum.GetValues(typeof(AccessoryType)).Length];

	/// <summary>
	/// These return the arrays themselves, so writes by callers change the indices without
	/// reapplying anything.
	/// </summary>
	public int[] partIndex { get { return m_partIndex; } }
	public int[] accessoryIndex { get { return m_accessoryIndex; } }
	
	private void Awake()
	{
		animator = gameObject.GetComponent<Animator>();
		
		m_parts[(int)MinifigPart.Head] = new SkinnedMeshRenderer[head.Length];
		for(int i = 0; i < head.Length; ++i) m_parts[(int)MinifigPart.Head][i] = head[i];

		m_parts[(int)MinifigPart.Body] = new SkinnedMeshRenderer[body.Length];
		for(int i = 0; i < body.Length; ++i) m_parts[(int)MinifigPart.Body][i] = body[i];

		m_parts[(int)MinifigPart.Legs] = new SkinnedMeshRenderer[legs.Length];
		for(int i = 0; i < legs.Length; ++i) m_parts[(int)MinifigPart.Legs][i] = legs[i];
	}

	public void Import(CustomMinifigData data)
	{
		m_gender = data.gender;
		
		int count = System.Enum.GetValues(typeof(MinifigPart)).Length;
		
		for(int i = 0; i < count; ++i)
		{
			// A name the factory cannot match gives -1, which falls back to the first entry, so
			// unknown saved names still load.
			m_partIndex[i] = SingletonBehaviour<MinifigFactory>.instance.GetIndexForCustomizationMaterial(data.gender, (MinifigPart)i, data.parts[i]);
			if(m_partIndex[i] == -1) m_partIndex[i] = 0;
			
			AssignMaterial(m_parts[i], SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterial(data.gender, (MinifigPart)i, m_partIndex[i]));
		}
		
		count = System.Enum.GetValues(typeof(AccessoryType)).Length;
		
		for(int i = 0; i < count; ++i)
		{
			m_accessoryIndex[i] = SingletonBehaviour<MinifigFactory>.instance.GetIndexForCustomizationAccessory(data.gender, (AccessoryType)i, data.accessories[i]);
			if(m_accessoryIndex[i] == -1) m_accessoryIndex[i] = 0;
			
			// Equipping destroys the accessory of that type spawned earlier.
			EquipAccessory(i, m_accessoryIndex[i]);
		}
	}

	/// <summary>
	/// The reverse of Import: each index becomes the matching material or prefab name for the
	/// current gender.
	/// </summary>
	public CustomMinifigData Export()
	{
		CustomMinifigData data = new CustomMinifigData();
		
		data.gender = m_gender;
		
		int count = System.Enum.GetValues(typeof(MinifigPart)).Length;
		
		for(int i = 0; i < count; ++i)
		{
			data.parts[i] = SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterial(data.gender, (MinifigPart)i, m_partIndex[i]).name;
		}
		
		count = System.Enum.GetValues(typeof(AccessoryType)).Length;
		
		for(int i = 0; i < count; ++i)
		{
			GameObject accessory = SingletonBehaviour<MinifigFactory>.instance.GetCustomizationAccessory(data.gender, (AccessoryType)i, m_accessoryIndex[i]);
			// An index with no prefab is exported as the literal "empty".
			data.accessories[i] = (null != accessory) ? accessory.name : "empty";
		}
		
		return data;
	}

	public void Reset()
	{
		// Loads the gender's default set from CustomMinifigData while keeping the current gender.
		Import(new CustomMinifigData(m_gender));
	}
	
	public void ResetCustom()
	{
		// Reverts to the last saved or assigned data; m_customMinifigData must be set first.
		Import(m_customMinifigData);
	}

	public void Save()
	{
		m_customMinifigData = Export();
	}

	public void PrevHeadAccessory()
	{
		// The literal slots 0, 1 and 2 here and below must match the integer values of
		// AccessoryType.Head and MinifigPart Head, Body and Legs, because m_parts is indexed by
		// the cast.
		PrevAccessory(AccessoryType.Head, ref m_accessoryIndex[0]);
	}
	
	public void NextHeadAccessory()
	{
		NextAccessory(AccessoryType.Head, ref m_accessoryIndex[0]);
	}

	public void PrevHead()
	{
		PrevMaterial(MinifigPart.Head, m_parts[(int)MinifigPart.Head], ref m_partIndex[0]);
	}
	
	public void NextHead()
	{
		NextMaterial(MinifigPart.Head, m_parts[(int)MinifigPart.Head], ref m_partIndex[0]);
	}
	
	public void PrevBody()
	{
		PrevMaterial(MinifigPart.Body, m_parts[(int)MinifigPart.Body], ref m_partIndex[1]);
	}
	
	public void NextBody()
	{
		NextMaterial(MinifigPart.Body, m_parts[(int)MinifigPart.Body], ref m_partIndex[1]);
	}
	
	public void PrevLegs()
	{
		PrevMaterial(MinifigPart.Legs, m_parts[(int)MinifigPart.Legs], ref m_partIndex[2]);
	}
	
	public void NextLegs()
	{
		NextMaterial(MinifigPart.Legs, m_parts[(int)MinifigPart.Legs], ref m_partIndex[2]);
	}
	
	/// <summary>
	/// The index is passed by ref, so the array slot itself advances. Example: with 5 materials,
	/// index 4 becomes 5, which wraps to 0.
	/// </summary>
	private void NextMaterial(MinifigPart part, SkinnedMeshRenderer[] renderers, ref int index)
	{
		index += 1;
		if(index >= SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterialCount(m_gender, part)) index = 0;
		AssignMaterial(renderers, SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterial(m_gender, part, index));
	}
	
	private void PrevMaterial(MinifigPart part, SkinnedMeshRenderer[] renderers, ref int index)
	{
		// Example: index 0 becomes -1, which wraps to count - 1, so with 5 materials the index
		// becomes 4.
		index -= 1;
		if(index < 0) index = SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterialCount(m_gender, part) - 1;
		AssignMaterial(renderers, SingletonBehaviour<MinifigFactory>.instance.GetCustomizationMaterial(m_gender, part, index));
	}
	
	private void NextAccessory(AccessoryType type, ref int index)
	{
		index += 1;
		if(index >= SingletonBehaviour<MinifigFactory>.instance.GetCustomizationAccessoryCount(m_gender, type)) index = 0;
		EquipAccessory(type, index);
	}
	
	private void PrevAccessory(AccessoryType type, ref int index)
	{
		index -= 1;
		if(index < 0 ) index = SingletonBehaviour<MinifigFactory>.instance.GetCustomizationAccessoryCount(m_gender, type) - 1;
		EquipAccessory(type, index);
	}

	private void EquipAccessory(AccessoryType type, int index)
	{
		EquipAccessory((int)type, index);
	}
	
	/// <summary>
	/// A null prefab leaves the type without an accessory. The new instance is sent Attach with the
	/// animator; this call does not pass DontRequireReceiver. It is then moved to the Customization
	/// layer.
	/// </summary>
	private void EquipAccessory(int type, int index)
	{
		if(null != m_accessories[type])
		{
			Destroy(m_accessories[type]);
		}
		
		GameObject prefab = SingletonBehaviour<MinifigFactory>.instance.GetCustomizationAccessory(m_gender, (AccessoryType)type, index);

		if(null != prefab) 
		{
			m_accessories[type] = Instantiate(prefab) as GameObject;
			m_accessories[type].SendMessage("Attach", animator);
			m_accessories[type].SetLayerRecursively(LayerMask.NameToLayer("Customization"));
		}
	}

	private void AssignMaterial(SkinnedMeshRenderer[] renderers, Material material)
	{
		for(int i = 0; i < renderers.Length; ++i)
		{
			// sharedMaterial assigns the asset itself and does not create a copy for each
			// renderer.
			renderers[i].sharedMaterial = material;
		}
	}
}
