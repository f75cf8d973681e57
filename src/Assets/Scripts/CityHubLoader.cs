/*
 * On the "Preload" message, sets the quality level and anti-aliasing from a device performance
 * rating.
 */
using UnityEngine;

public class CityHubLoader : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("Preload", OnPreload);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("Preload", OnPreload);
    }

    void OnPreload()
    {
        ApplyQualitySettings();
    }

    void ApplyQualitySettings()
    {
        switch (GetDevicePerformance())
        {
            case DevicePerformance.Low:
                // The true argument also applies the expensive changes that come with the new
                // quality level.
                QualitySettings.SetQualityLevel(0, true);
                break;
            case DevicePerformance.Medium:
                Debug.Log("MEDIUM QUALITY SETTINGS");
                QualitySettings.SetQualityLevel(2, true);
                // The anti-aliasing value is the multisample count, 2 here and 4 for High.
                QualitySettings.antiAliasing = 2;
                break;
            case DevicePerformance.High:
                QualitySettings.SetQualityLevel(4, true);
                QualitySettings.antiAliasing = 4;
                break;
        }
    }


    #region device performance

    public enum DevicePerformance
    {
        Low,
        Medium,
        High 
    }

    DevicePerformance _devicePerfomance;


    /// <summary>
    /// Always reports Low, so ApplyQualitySettings selects quality level 0 and leaves anti-aliasing
    /// as that level sets it.
    /// </summary>
    public DevicePerformance GetDevicePerformance()
    {
        _devicePerfomance = DevicePerformance.Low;
        return _devicePerfomance;
    }


    #endregion
}
