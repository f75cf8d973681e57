/*
 * Serializable holder for an array of track joints.
 */
using UnityEngine;

[System.Serializable]
public class TrafficDirection
{	
	public TrackJoint[] joints;
}
