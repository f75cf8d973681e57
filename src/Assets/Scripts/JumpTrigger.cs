/*
 * Broadcasts the "JumpTrigger" event with true whenever OnClick is invoked.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
    void OnClick()
    {
        Messenger<bool>.Broadcast("JumpTrigger", true);
    }
}
