/*
 * Download states: still in progress, failed or succeeded.
 */
using UnityEngine;

public enum BundleDownloadState
{
	InProgress,
	Failure,
	Success
}
