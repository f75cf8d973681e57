/*
 * Pairs a FireFighterAudio.Audio cue with a GameObject and a string.
 */
using UnityEngine;

public struct FireAudio{
	public FireFighterAudio.Audio audio;
	public GameObject gameObject;
	public string data;
}
