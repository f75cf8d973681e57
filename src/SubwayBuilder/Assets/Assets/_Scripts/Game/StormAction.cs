/*
 * When a rigidbody tagged Player enters the trigger, plays the TornadoHit sound, tells the player
 * it loses control and runs one spin coroutine: the camera swaps from CameraFollow to
 * ThirdCameraFocus, RotateYDuration spins the player, and it is pushed away from the storm at
 * height 15 until delay runs out, then camera and control return.
 */
using UnityEngine;
using System;
using System.Collections;

public class StormAction : MonoBehaviour 
{
    float time;
    public float delay = 2f;
    public float distance = 50f;
    public float smooth = 5f;

    void OnTriggerEnter( Collider other )
    {
        if((other.rigidbody)&&(other.tag == "Player"))
        {
            Messenger<CGRAudio.AudioEnum, String>.Broadcast("Audio", CGRAudio.AudioEnum.TornadoHit, null, MessengerMode.DONT_REQUIRE_LISTENER);
            other.SendMessage ("OnHitStorm", this.gameObject, SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnWillLoseControl", SendMessageOptions.DontRequireReceiver); 
            // Restarting cancels a running spin, so a second hit resets the timer and the new run
            // restores camera and control.
            StopAllCoroutines();
            StartCoroutine(OnSpin(other.gameObject));
        }
    }
    
    IEnumerator OnSpin(GameObject obj)
    {
        time = 0f;
        CameraChange(true);
        Spin (obj);
        Vector3 direction = (transform.position - obj.transform.position).normalized;
        Vector3 position = obj.transform.position;
        while (delay > time)
        {
            // Advances by fixedDeltaTime per rendered frame, so it lasts delay / fixedDeltaTime
            // frames: 2 / 0.02 = 100.
            time  += Time.fixedDeltaTime;
            obj.transform.position = Vector3.Lerp(obj.transform.position, position - direction * distance, smooth * Time.deltaTime); 
            obj.transform.position = new Vector3(obj.transform.position.x,15f,obj.transform.position.z);
            yield return 0;
        }    
        CameraChange(false);
        obj.SendMessage("OnWillGainControl");
    }
    void CameraChange(bool result)
    {
        if(result)
        {
            Camera.main.GetComponent<CameraFollow>().enabled = false;
            Camera.main.GetComponent<ThirdCameraFocus>().enabled = true;
        }
        else
        {
            Camera.main.GetComponent<ThirdCameraFocus>().enabled = false;
            Camera.main.GetComponent<CameraFollow>().enabled = true;
        }
    }

    void Spin( GameObject obj )
    {
        obj.GetComponent<RotateYDuration>().Launch();
    }
}
