/*
 * Maps JobType values to consecutive array indices, derives a job type from level-name substrings,
 * and draws editor icons for each job flag a building offers. ToIndex and GetTypeFromLevelName
 * both fall back to -1 when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Enum job type extension.
/// </summary>
public static class JobTypeExtensions
{
	/// <summary>
	/// Returns an index based on the corresponding job type.
	/// </summary>
	/// <returns>The index, between 0 and "JobType" Enum maximum value. Note: This implies that the "JobType" enum must remain clean (consecutive values)</returns>
	/// <param name="type">The corresponding job type.</param>
	public static int ToIndex(this JobType type)
	{
		// For example, JobType.Raid maps to 6. Arrays indexed this way, such as sign prefabs, need
		// one slot per listed case.
		switch (type)
		{
			case JobType.Police:
				return 0;
			case JobType.Fire:
				return 1;
			case JobType.CoastGuard:
				return 2;
			case JobType.Airport:
				return 3;
			case JobType.Racer:
				return 4;
			case JobType.Emergency:
				return 5;
			case JobType.Raid:
				return 6;
			case JobType.Arctic:
				return 7;
			default:
				break;
		}
		return -1;
	}
}


/// <summary>
/// Job.
/// </summary>
public class Job : MonoBehaviour
{
	public JobType availableJobs;

	[HideInInspector]
	public string id;


	/// <summary>
	/// Substrings are tested in a fixed order and the first match wins. A name containing both
	/// "Chase" and "Track" yields Police.
	/// </summary>
	public static JobType GetTypeFromLevelName(string levelName)
	{
		if (levelName.Contains("Chase"))
		{
			return JobType.Police;
		}
		if (levelName.Contains("Firefighter"))
		{
			return JobType.Fire;
		}
		if (levelName.Contains("Airplane"))
		{
			return JobType.Airport;
		}
		if (levelName.Contains("Thief_Raid"))
		{
			return JobType.Raid;
		}
		if (levelName.Contains("Emergency"))
		{
			return JobType.Emergency;
		}
		if (levelName.Contains("Track"))
		{
			return JobType.Racer;
		}
		if (levelName.Contains("CGR"))
		{
			return JobType.CoastGuard;
		}
		if (levelName.Contains("Arctic"))
		{
			return JobType.Arctic;
		}
		return (JobType)(-1);
	}


	private void OnDrawGizmos()
	{
		// Icons are drawn only in edit mode.
		if (Application.isPlaying)
		{
			return;
		}

		List<JobType> jobsInThisBuilding = new List<JobType>();

		// Treats JobType as bit flags: step i tests value 1 << i, giving 1, 2, 4 and so on for
		// each of GetLength bits.
		for (int i = 0; i < EnumExtensions.GetLength<JobType>(); ++i)
		{
			JobType job = (JobType)(1 << i);
			if (FlagsHelper.IsSet<JobType>(availableJobs, job))
			{
				jobsInThisBuilding.Add(job);
			}
		}

		float iconsSeparator = 12f;

		// Centers the icon row on the building. With 3 jobs the offsets are -12, 0 and 12.
		float offsetX = -(jobsInThisBuilding.Count - 1) * iconsSeparator * 0.5f;
		// Camera.current is null when no camera is rendering, and then nothing is drawn.
		if (null != Camera.current)
		{
			for(int i = 0; i < jobsInThisBuilding.Count; ++i)
			{
				// The offset is turned from camera space into world space, so icons spread
				// sideways on screen whatever the view direction.
				Gizmos.DrawIcon(transform.position + Camera.current.transform.TransformDirection(new Vector3(offsetX, 0, 0)),
				                "Jobs/"+jobsInThisBuilding[i].ToString()+"Gizmo",
				                true);
				offsetX += iconsSeparator;
			}
		}
	}
}
