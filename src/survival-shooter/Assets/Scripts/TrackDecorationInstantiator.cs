/*
 * Spawns decoration objects from their templates as a Runner reaches them. On each move it spawns
 * every entry not yet spawned at or behind the runner on its track, and on leaving a track it
 * spawns all remaining entries of that track.
 */
using UnityEngine;

[RequireComponent(typeof(Runner))]
public class TrackDecorationInstantiator : MonoBehaviour
{
	private Runner m_runner;
	
	private void Awake()
	{
		m_runner = GetComponent<Runner>();
		m_runner.onMove += HandleRunnerOnMove;
		m_runner.onJump += HandleRunnerOnJump;
	}

	private void OnDestroy()
	{
		m_runner.onMove -= HandleRunnerOnMove;
		m_runner.onJump -= HandleRunnerOnJump;
	}
	
	private void HandleRunnerOnMove(float distance)
	{
		TrackDecorationContainer container = m_runner.track.GetComponent<TrackDecorationContainer>();
		if (container)
		{
			var decs = container.GetDecorations(m_runner.index, m_runner.current / m_runner.track.GetMax(m_runner.index));
			for (int i=0; i<decs.Count; ++i)
			{
				// Entries that already hold an object or lack a template are skipped, so each
				// spawns only once while its object exists.
				if (null == decs[i].obj && null != decs[i].template)
				{
					float max = m_runner.track.GetMax(decs[i].index);
					
					// The object is placed at the track point for its segment, scaled position and
					// offset, and rotated to face the track direction there.
					Vector3 p = m_runner.track.GetPoint(decs[i].index, decs[i].position * max, decs[i].offset);
		            Quaternion q = Quaternion.LookRotation(m_runner.track.GetDirection(decs[i].index, decs[i].position * max, decs[i].offset));
					
					decs[i].obj = Instantiate(decs[i].template.gameObject, p, q) as GameObject;
					// The new object receives its decoration through an optional
					// OnTrackInstantiate message.
					decs[i].obj.SendMessage("OnTrackInstantiate", decs[i], SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	private void HandleRunnerOnJump(Track fromTrack, Track toTrack, bool forward)
	{
		TrackDecorationContainer container = fromTrack.GetComponent<TrackDecorationContainer>();
		if (container)
		{
			// Using the whole list also spawns entries the runner never reached before jumping.
			var decs = container.GetDecorations();
			for (int i=0; i<decs.Count; ++i)
			{
				if (null == decs[i].obj && null != decs[i].template)
				{
					float max = fromTrack.GetMax(decs[i].index);
					
					Vector3 p = fromTrack.GetPoint(decs[i].index, decs[i].position * max, decs[i].offset);
		            Quaternion q = Quaternion.LookRotation(fromTrack.GetDirection(decs[i].index, decs[i].position * max, decs[i].offset));
					
					decs[i].obj = Instantiate(decs[i].template.gameObject, p, q) as GameObject;
					decs[i].obj.SendMessage("OnTrackInstantiate", decs[i], SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
