/*
 * When an object tagged Player enters this trigger, it broadcasts an Audio message carrying the
 * hit-ice or hit-snow sound chosen by the type field. The broadcast does not require a listener.
 */
using UnityEngine;

public class ArcticAudioObstacle : MonoBehaviour {

	public enum ArcticType{ Ice, Snow }
	public ArcticType type = ArcticType.Snow;
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			if(type == ArcticType.Ice){
				Messenger<ArcticAudio.AudioArctic, string>.Broadcast("Audio", ArcticAudio.AudioArctic.HitIce, null, MessengerMode.DONT_REQUIRE_LISTENER);
			}
			else if(type == ArcticType.Snow){
				Messenger<ArcticAudio.AudioArctic, string>.Broadcast("Audio", ArcticAudio.AudioArctic.HitSnow, null, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}
