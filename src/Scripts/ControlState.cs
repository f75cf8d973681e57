/*
 * Input control modes, including touch, accelerometer, default and web controls.
 */
using UnityEngine;

public enum ControlState
{
    TouchControl,
    Accelerometer,
    defaultControl,
    webControls
}
