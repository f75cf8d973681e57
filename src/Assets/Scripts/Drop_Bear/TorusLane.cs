/*
 * Spawns a row of rings along a stretch of track and scores each ring passed with a rising value.
 * It blocks other decorations from that stretch and destroys itself once the runner has passed it.
 */
using UnityEngine;
using System;

public class TorusLane : TrackDecorationBlocker {
	/// <summary>
	/// Torus count.
	/// </summary>
	public int torus = 5;
	/// <summary>
	/// Torus points.
	/// </summary>
	public int pointValue = 100;
	public SlicedTrack track;
	/// <summary>
	/// Torus start distance.
	/// </summary>
	public float startDistance;
	public float length = 1f;
	/// <summary>
	/// The prefab.
	/// </summary>
	public GameObject prefab;

	public int count = 0;
	public Runner runner;
	GameObject m_audio;

	public override bool IsBlocked(Track t, TrackDecoration a){
		if(t != track)
			return false;

		// A decoration is blocked when either end of its span, its distance plus or minus its
		// length, lies strictly between startDistance and startDistance + length. For example, a
		// stretch from 100 to 150 blocks a decoration at 120 with length 10.
		var distance = t.GetDistance(a.index, a.position * track.GetMax(a.index), 0f);
		var max = distance + a.length;
		var min = distance - a.length;
		if(max > startDistance && max < startDistance + length)
			return true;
		if(min > startDistance && min < startDistance + length)
			return true;
		return false;
	}

	// Use this for initialization
	void Start () {
		CreateTorus();
	}

	void Awake(){
		if(runner == null)
			runner = GameObject.FindGameObjectWithTag("Player").GetComponent<Runner>();
	}

	// Update is called once per frame
	void Update () {
		if(runner && (startDistance + length) < runner.totalDistance){
			GameObject.Destroy(gameObject);
		}
	}

	void CreateTorus(){
		var points = track.GetPoints(startDistance, length);
		// Rings sit at evenly spaced point indices. For example, 60 points and 5 rings give a
		// spacing of 10 and indices 10 to 50.
		var offset = points.Length / (torus + 1);

		for(int i = 1; i <= torus; i++){
			int index = i * offset;
			// The integer form of Random.Range excludes its upper bound, so each ring gets -1, 0
			// or 1. That value sets both the 8-unit sideways shift and the lane: Left, Middle or
			// Right.
			var randomPosition = UnityEngine.Random.Range(-1, 2);

			var dir = Vector3.Cross((points[index] - points[index+1]).normalized, Vector3.up);
			var go = Instantiate(prefab, points[index] + (dir * randomPosition * 8f), 
			            Quaternion.LookRotation((points[index] - points[(index+1)]).normalized)) as GameObject;
			var tor = go.GetComponent<Torus>();
			tor.lane = TrackLane.GetLane(randomPosition);
			go.transform.parent = transform;
		}

	}

	public void OnTriggerTorus(){
		count += 1;
		// Successive rings pay 1 to 5 times pointValue, then the count restarts at 1. For example,
		// the sixth ring pays 100 again.
		count = count > 5 ? 1 : count;
		Messenger<AirplaneAudio.AudioEnum, string>.Broadcast("Audio", AirplaneAudio.AudioEnum.RingFlyThrough, count.ToString(), MessengerMode.DONT_REQUIRE_LISTENER);
		var score = count * pointValue;
		Scoring scoreCounter = FindObjectOfType(typeof(Scoring)) as Scoring;
		if(scoreCounter){
			scoreCounter.AddScore("Ring", score);
		}
		else Debug.LogWarning("Scoring object is missing ?");
	}
}
