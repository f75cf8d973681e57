/*
 * Supplies a respawn position for a directional road: the nearest child RespawnPoint to the object
 * tagged Player, which is found once in Awake. If there is no player, no respawn point, or every
 * point is 10000 or more units away, the road's own position is used. The reset direction is
 * always the road's forward vector, even for roads marked LEFT or RIGHT.
 */
using UnityEngine;

public class DirRoadWithRespawnPoint : DirectionalRoad
{
		private RespawnPoint[] m_repawnPoints;
		private Transform m_transform;

		private void Awake ()
		{
				m_repawnPoints = GetComponentsInChildren<RespawnPoint> ();
				GameObject o = GameObject.FindGameObjectWithTag ("Player");
				if (o != null) {
						m_transform = o.transform;
				} else {
						Debug.LogError ("Player not found !");
				}
		}

		override public Vector3 GetPosition ()
		{            
				if (m_transform != null) {
						return GetClosestPoint (m_transform.position);
				}               
				return this.gameObject.transform.position;
		}

		override public Vector3 GetResetDirection ()
		{
				return this.transform.forward;
		}

		Vector3 GetClosestPoint (Vector3 position)
		{
				float min = 10000.0f;
				Vector3 point = gameObject.transform.position;

				for (int i = 0; i<m_repawnPoints.Length; i++) {
						float distance = Vector3.Distance (m_repawnPoints [i].transform.position, position);
						if (distance < min) {
								point = m_repawnPoints [i].transform.position;
								min = distance;                 
						}
				}
				return point;
		} 
}
