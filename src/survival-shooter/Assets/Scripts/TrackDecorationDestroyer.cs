/*
 * Destroys spawned decoration objects as a Runner passes them. On each move it removes those at or
 * behind its position on the current track, and on leaving a track it removes all of that track's
 * spawned objects.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class TrackDecorationDestroyer : MonoBehaviour
{
	private Runner m_runner;
	
	private void Awake()
	{
		m_runner = GetComponent<Runner>();
		m_runner.onMove += HandleRunnerOnMove;
		m_runner.onJump += HandleRunnerOnJump;
	}

	private void HandleRunnerOnMove (float distance)
	{
		TrackDecorationContainer container = m_runner.track.GetComponent<TrackDecorationContainer>();
		if (container)
		{
			// The runner's position is divided by the segment maximum to match the 0–1 positions
			// stored in decorations.
			var decs = container.GetDecorations(m_runner.index, m_runner.current / m_runner.track.GetMax(m_runner.index));
			for (int i=0; i<decs.Count; ++i)
			{
				if (decs[i].obj != null)
					Destroy(decs[i].obj);
			}
		}
	}
	
	private void HandleRunnerOnJump (Track fromTrack, Track toTrack, bool forward)
	{
		TrackDecorationContainer container = fromTrack.GetComponent<TrackDecorationContainer>();
		if (container)
		{
			var decs = container.GetDecorations();
			for (int i=0; i<decs.Count; ++i)
			{
				if (decs[i].obj != null)
					Destroy(decs[i].obj);
			}
		}
	}
	
	private void OnDestroy()
	{
		m_runner.onMove -= HandleRunnerOnMove;
		m_runner.onJump -= HandleRunnerOnJump;
	}
}
