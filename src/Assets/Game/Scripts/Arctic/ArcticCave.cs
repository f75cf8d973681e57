/*
 * Marks a cave entrance or exit. When the Player enters, it switches the engine sound, broadcasts
 * TurnLight, and hides or shows a particle system's renderer according to caveAudio.
 */
using UnityEngine;

public class ArcticCave : MonoBehaviour {
	public enum CaveState { GoIn, GoOut }
	public CaveState caveAudio = CaveState.GoOut;
	public ParticleSystem emitter;

	void Awake() {
		// If no emitter is assigned, it falls back to the first ParticleSystem under the main
		// camera. If none is found there either, the null checks below skip the renderer toggle.
		if(emitter == null){
			emitter = Camera.main.GetComponentInChildren<ParticleSystem>();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			if(caveAudio == CaveState.GoIn){
				Messenger<ArcticAudio.AudioArctic, string>.Broadcast("Audio", ArcticAudio.AudioArctic.EngineCave, null, MessengerMode.DONT_REQUIRE_LISTENER);
				Messenger<bool>.Broadcast("TurnLight", true, MessengerMode.DONT_REQUIRE_LISTENER);
				if(emitter != null){
					emitter.renderer.enabled = false;
				}
			}
			else if(caveAudio == CaveState.GoOut){
				Messenger<ArcticAudio.AudioArctic, string>.Broadcast("Audio", ArcticAudio.AudioArctic.Engine, null, MessengerMode.DONT_REQUIRE_LISTENER);
				Messenger<bool>.Broadcast("TurnLight", false, MessengerMode.DONT_REQUIRE_LISTENER);
				if(emitter != null){
					emitter.renderer.enabled = true;
				}
			}
		}
	}
}
