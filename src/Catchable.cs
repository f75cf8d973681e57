/*
 * On its first OnCatch message, an enemy turns off its movement, plays its pushed animation and
 * broadcasts CatchEnemy. If a catch sequence prefab is set and the level has not been completed,
 * it spawns that prefab, dresses the spawned Burglar child through MinifigFactory using this
 * object's material and accessory names, and destroys itself at once. Otherwise it destroys itself
 * after four seconds. Level completion arrives through the CompleteLevel listener registered in
 * Start.
 */
using UnityEngine;

public class Catchable : MonoBehaviour
{
    public GameObject catchSequencePrefab;
    /// <summary>
    /// Set by the first OnCatch, so repeated collisions during a catch run the sequence only once.
    /// </summary>
    private bool m_caught = false;
    private bool m_completed = false;

    void Start()
    {
        Messenger.Broadcast("CreateEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<bool>.AddListener("CompleteLevel", OnCompleteLevel);
    }

    void OnDestroy()
    {
        // Pairs with the AddListener in Start so a destroyed enemy is not called back.
        Messenger<bool>.RemoveListener("CompleteLevel", OnCompleteLevel);
    }
    
    void OnCatch()
    {
        if(m_caught)
        {
            return;
        }

        SendMessage("OnSetMovementEnabled",false,SendMessageOptions.DontRequireReceiver);
        this.GetComponentInChildren<Animator>().SetBool("pushed", true);
        m_caught = true;
        Messenger.Broadcast("CatchEnemy", MessengerMode.DONT_REQUIRE_LISTENER);
        
        if (null != catchSequencePrefab && !m_completed)
        {
            // The sequence is spawned at this enemy's position, turned 90 degrees about the
            // vertical axis.
            GameObject go = Instantiate(catchSequencePrefab, transform.position, transform.rotation * Quaternion.AngleAxis(-90, Vector3.up)) as GameObject;
			Transform t = go.transform.FindChild ("Burglar");
			SkinnedMeshRenderer r = go.transform.FindChild ("mesh_Burglar_LOD0").GetComponent<SkinnedMeshRenderer>();

			MinifigAccessory[] accesories = GetComponentsInChildren<MinifigAccessory>();
			AccessoryData[] data = new AccessoryData[accesories.Length];
			for(int i = 0; i < accesories.Length; ++i)
			{
				// Instantiated objects have "(Clone)" appended to their names, and this strips it
				// before the names are handed on.
				data[i] = new AccessoryData(accesories[i].name.Replace("(Clone)",string.Empty));
				Debug.Log(data[i].name);
			}

			MinifigData minifigData = new MinifigData(GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.name,data);			
			SingletonBehaviour<MinifigFactory>.instance.Outfit(t,new SkinnedMeshRenderer[]{r},minifigData);
            
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireDown, null, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<ThiefRaidAudio.AudioEnum, string>.Broadcast("Audio", ThiefRaidAudio.AudioEnum.WireUp, null, MessengerMode.DONT_REQUIRE_LISTENER);

            Destroy(this.gameObject);            
        }
        else
        {
            Destroy (this.gameObject,4f);            
        }
    }

    void OnCompleteLevel(bool win)
    {
        m_completed = true;
    }
}
