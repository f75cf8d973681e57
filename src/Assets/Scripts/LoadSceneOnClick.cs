/*
 * On click, loads levelName through SceneManager with the loading screen, doing nothing when the
 * name is empty.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
    public string levelName;

    void OnClick()
    {
        if (!string.IsNullOrEmpty(levelName))
        {
            SingletonBehaviour<SceneManager>.instance.LoadLevel(levelName, string.Empty, true, false);
        }
    }
}
