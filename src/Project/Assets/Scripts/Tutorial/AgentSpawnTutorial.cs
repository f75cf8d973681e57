/*
 * Empty marker; AgentTutorial spawns its tutorial agents on the first road carrying it.
 */
using UnityEngine;

public class AgentSpawnTutorial : MonoBehaviour {

}
