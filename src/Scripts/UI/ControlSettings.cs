/*
 * A button that toggles a mini-game between accelerometer and touch controls. Each click flips
 * _controls and broadcasts UpdateTutorialView with the new state. It then saves the choice as 1 or
 * 0 under a per-game PlayerPrefs key chosen from the scene's MinigameController type, and
 * broadcasts ApplyControlChanges. PlayerPrefSaveKeys holds those key names.
 */
using UnityEngine;

public class ControlSettings : MonoBehaviour {
    /// <summary>
    /// Its inspector value is what Start broadcasts. _accelerometerState starts false no matter
    /// what this is, and only OnClick brings the two into line.
    /// </summary>
    public ControlState _controls;
    bool _accelerometerState;

    MinigameController m_gameController;

    void Awake()
    {
        // Takes the first MinigameController in the scene. OnClick reads its type, so one must
        // exist before clicking.
        m_gameController = FindObjectOfType(typeof(MinigameController)) as MinigameController;
    }

    void Start()
    {
        Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Derives _controls from the flag: true gives Accelerometer, false gives TouchControl.
    /// </summary>
    void ChangeControlState()
    {
        _controls = (_accelerometerState ? ControlState.Accelerometer : ControlState.TouchControl);
    }

    void OnClick()
    {
        if (_controls == ControlState.Accelerometer)
        {
            _controls = ControlState.TouchControl;
            _accelerometerState = false;
        }
        else
        {
            _controls = ControlState.Accelerometer;
            _accelerometerState = true;
        }

        Messenger<ControlState>.Broadcast("UpdateTutorialView", _controls, MessengerMode.DONT_REQUIRE_LISTENER);
        // Only Airport, Emergency, Arctic and Police have keys. For example, Fire leaves this
        // empty, so nothing is saved, but both messages are still sent.
        var preDataKeyName = string.Empty;
        switch (m_gameController.type)
        {
            case JobType.Airport:
                preDataKeyName = PlayerPrefSaveKeys.ACCELEROMETER_AIRPLANE;
                break;
            case JobType.Emergency:
                preDataKeyName = PlayerPrefSaveKeys.ACCELEROMETER_EMERGENCY;
                break;
            case JobType.Arctic:
                preDataKeyName = PlayerPrefSaveKeys.ACCELEROMETER_ARCTIC;
                break;
            case JobType.Police:
                preDataKeyName = PlayerPrefSaveKeys.ACCELEROMETER_POLICE;
                break;
        }

        if (preDataKeyName != string.Empty)
        {
            PlayerPrefs.SetInt(preDataKeyName, _accelerometerState ? 1 : 0);
        }

        Messenger.Broadcast("ApplyControlChanges", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}

/// <summary>
/// Police saves under "AccelerometerChase", which does not follow the job type's name.
/// </summary>
public class PlayerPrefSaveKeys
{
    public const string ACCELEROMETER_POLICE = "AccelerometerChase";
    public const string ACCELEROMETER_EMERGENCY = "AccelerometerEmergency";
    public const string ACCELEROMETER_AIRPLANE = "AccelerometerAirplane";
    public const string ACCELEROMETER_ARCTIC = "AccelerometerArctic";
}
