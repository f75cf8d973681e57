/*
 * Builds the mission progress popup. Each objective the definition requires gets a row showing its
 * required count, marked done when the live count is zero, plus a done/total label and a reward
 * model. SetData must run before Start, since Start reads both missions. Background blur is
 * switched on in Start and off in OnDestroy.
 */
using UnityEngine;

public class UIMission : MonoBehaviour
{
    public GameObject prefab;
    public GameObject targetTab;
    public UILabel progressMission;

    /// <summary>
    /// Live mission progress.
    /// </summary>
    private MissionData data;
    /// <summary>
    /// Definition that decides which objectives exist and their required counts.
    /// </summary>
    private MissionData original;

    private int complete = 0;

    public Transform target3DModel;
    public GameObject prefabStud;
    public GameObject minifigIcon;

    private GameObject[] m_tabs;

    private GameObject m_exitButton;

    public GameObject[] tabs {
        get {
            return m_tabs;
        }
    }

    void Start()
    {
        Messenger<bool>.Broadcast("SetBlurEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);

        System.Collections.Generic.List<GameObject> tempTabs = new System.Collections.Generic.List<GameObject>();

        // Only objectives the definition requires get a row.
        for (int i = 0; i < original.buildings.Length; i++)
        {
		    if (original.buildings[i] > 0)
			{
                GameObject projItem = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                projItem.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.buildings[i].ToString() + " X";
                projItem.transform.GetChild(1).GetComponentInChildren<UISlicedSprite>().spriteName = SingletonBehaviour<BuildingController>.instance.GetPrefabName((BuildingType)i);
                projItem.transform.parent = targetTab.transform;
                projItem.transform.localScale = Vector3.one;
                Destroy(projItem.GetComponent<UIPanel>());

                // An objective counts as done only when its remaining count is exactly zero.
                if (data.buildings[i] == 0)
                {
                    projItem.GetComponentInChildren<UISwap>().Swap(true);
                    complete++;
                }
				
                tempTabs.Add(projItem);
			}
        }
			
		for (int i = 0; i < original.minigames.Length; i++)
		{
			if (original.minigames[i] > 0)
			{
			    GameObject projItem = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
                projItem.transform.GetChild(1).GetComponentInChildren<UILabel>().text = original.minigames[i].ToString() + " X";
                // The sprite name is the MinigamesIcon member at the same index, so that enum's
                // order must follow the minigame slot order.
                projItem.transform.GetChild(1).GetComponentInChildren<UISlicedSprite>().spriteName = ((MinigamesIcon)i).ToString();
                projItem.transform.parent = targetTab.transform;
                projItem.transform.localScale = Vector3.one;
                Destroy(projItem.GetComponent<UIPanel>());

                if (data.minigames[i] == 0)
                {
                    projItem.GetComponentInChildren<UISwap>().Swap(true);
                    complete++;
                }

                tempTabs.Add(projItem);
			}
		}
			
		// For example, three rows with one done show 1/3.
		progressMission.text = complete.ToString() + "/" + (tempTabs.Count).ToString();
			
		// Stacks rows vertically: two rows sit at +50 and -50; otherwise row i sits at 100 -
		// 100*i, which gives 100, 0 and -100 for three rows.
		for (int i = 0; i < tempTabs.Count; i++)
		{
			if (tempTabs.Count == 2)
			{
				tempTabs[i].transform.localPosition =  (100-200*(i))*0.5f*Vector3.up;
			}
			else
			{
				tempTabs[i].transform.localPosition =  ((i-1)*100-200*(i-1))*Vector3.up;
			}
		}

		// Shows the minifig reward only if the factory knows it and the user has not unlocked it
		// yet; otherwise shows the studs amount.
		if (SingletonBehaviour<MinifigFactory>.instance.Exists(data.minifig) && !SingletonBehaviour<User>.instance.GetMinifigUnlocked(data.minifig))
		{
			CreateMinifig(data.minifig);
		}
		else
		{
			CreateStuds(data.studs);
		}

        m_tabs = tempTabs.ToArray();

        // Relies on a DestroyTargetOnClick child; exitButton and SetExitButtonEnabled work only
        // after Start.
        m_exitButton = GetComponentInChildren<DestroyTargetOnClick>().gameObject;
    }

    /// <summary>
    /// Parents the factory's model under target3DModel, rotates it 180 degrees around Y, scales it
    /// by 100 and moves it onto the 3D GUI Object layer; a null model is skipped.
    /// </summary>
    public void CreateMinifig(string id)
    {
        GameObject model = SingletonBehaviour<MinifigFactory>.instance.Create(id);
        if (null != model)
        {
            model.transform.parent = target3DModel;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.Euler(0, 180f, 0);
            model.transform.localScale = Vector3.one * 100;
            model.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
        }
    }

    /// <summary>
    /// Spawns the stud prefab under target3DModel and writes the amount into its label.
    /// </summary>
    public void CreateStuds(int amout)
    {
        GameObject studs3dModel = (GameObject)Instantiate(prefabStud, target3DModel.position, Quaternion.identity);
        studs3dModel.transform.parent = target3DModel;
        studs3dModel.transform.localPosition = Vector3.zero;
        studs3dModel.transform.localRotation = Quaternion.identity;
        studs3dModel.transform.localScale = Vector3.one;

        studs3dModel.GetComponentInChildren<UILabel>().text = amout.ToString();
    }

    public void SetData(MissionData data, MissionData original)
    {
        this.data = data;
        this.original = original;
    }

    public GameObject exitButton {
        get {
            return m_exitButton;
        }
    }

    /// <summary>
    /// Toggles the exit button's collider and sends SetColor to its hierarchy, white when enabled
    /// and gray when disabled.
    /// </summary>
    public void SetExitButtonEnabled(bool e)
    {
        m_exitButton.collider.enabled = e;
        m_exitButton.BroadcastMessage("SetColor", e ? Color.white : Color.gray);
    }

    void OnDestroy()
    {
        Messenger<bool>.Broadcast("SetBlurEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public enum BuildingsIcon
    {
        Police_Station, Fire_Station, Pizza_Shop, Museum, BikeShop, Hospital, Hotel, School, Cinema, Service_Station, TV_Station, TownHall,
    }

    enum MinigamesIcon
    {
        policeChaseIcon, firefightingIcon, coastguardIcon, airplaneIcon, octanIcon, GVIcon, theifRaidIcon,
    }
}
