/*
 * Audio cue identifiers for car hits, sidewalk hits, studs and boost.
 */
using UnityEngine;


public enum AudioPoliceEmergnecy{
	HittingCar,
	HittingSidewalk,
	Stud,
	Boost
}
