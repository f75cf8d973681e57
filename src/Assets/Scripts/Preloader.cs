/*
 * Registers the asset bundle dependencies and the Arctic_1 bundle mapping with SceneManager in
 * Start. On the "Preload" message, it loads Arctic_1 from the "arctics" bundle.
 */
using UnityEngine;

public class Preloader : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("Preload", OnPreload);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Preload", OnPreload);
    }

    void Start()
    {
        SingletonBehaviour<SceneManager>.instance.SetDependencies(new string[] { "core", "buildings", "vehicles", "characters", "props"});
        SingletonBehaviour<SceneManager>.instance.SetBundleForScene("Arctic_1", "arctics");
    }

    void OnPreload()
    {
        // Load the game Arctic_1 ///
        SingletonBehaviour<SceneManager>.instance.LoadLevel("Arctic_1", "arctics");
    }

    /// <summary>
    /// Both name methods return the same "arctics" string.
    /// </summary>
    public string FirstBundleName()
    {
        return "arctics";
    }

    public string FirstSceneName()
    {
        return "arctics";
    }
}
