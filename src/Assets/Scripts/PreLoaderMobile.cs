/*
 * Drops to the lowest quality at Awake on a device whose model contains "GT-P5210". On "Preload",
 * it sets quality 0, targets 30 fps and turns anti-aliasing off.
 */
using UnityEngine;

public class PreLoaderMobile : MonoBehaviour
{
    void Awake()
    {
        if (IsDeviceGalaxyTab3_10())
        {
            QualitySettings.SetQualityLevel(0);
        }

        Messenger.AddListener("Preload", OnPreload);
    }

    bool IsDeviceGalaxyTab3_10()
    {
        return SystemInfo.deviceModel.IndexOf("GT-P5210") != -1;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Preload", OnPreload);
    }

    void OnPreload()
    {
        Debug.Log("operationg system: " + SystemInfo.operatingSystem);

        QualitySettings.SetQualityLevel(0, true);
        Application.targetFrameRate = 30;
        // vSyncCount must be 0 for targetFrameRate to take effect.
        QualitySettings.vSyncCount = 0;
        QualitySettings.antiAliasing = 0;


    }
}
