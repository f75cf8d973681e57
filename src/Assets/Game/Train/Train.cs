/*
 * Assembles and drives a train from rail vehicle objects. RigObject wraps each vehicle in a Wagon
 * with two new Axle objects and a Trailer linking them. CreateWithVehicles then gives each axle's
 * Runner the track and a start distance, and each Movement the speed. Update keeps pushing speed
 * and destroys the whole train once any runner has no track.
 */
using UnityEngine;

public class Train : MonoBehaviour {
	public Track track;
	public GameObject[] railVehicles;
	Movement[] movements;
	Runner[] runners;

	public float speed = 25;

	static public int count = 0;

	void Awake() {
		count++;
		// The static count gives each train a running suffix: _1, _2 and so on.
		name += "_" + count.ToString();
   }

	public void CreateWithVehicles(GameObject[] railVehicles) {
		this.railVehicles = railVehicles;
		runners = new Runner[railVehicles.Length * 2];
		movements = new Movement[railVehicles.Length * 2];
		float distance = 0;

		// Works from the last vehicle forward, so vehicle 0 ends furthest along; each vehicle adds
		// its rear extent, axle spacing and front extent. For example, rear 2, spacing 8 and front
		// 2 put the last vehicle's axles at 2 and 10, and the next rear axle at 12 plus its own
		// rear extent.
		for(int i = railVehicles.Length - 1; i >= 0; i--) {
			GameObject wagon = RigObject(railVehicles[i]);
			Trailer trailer = wagon.GetComponentInChildren<Trailer>();
			// The even slot holds the rear axle and the odd slot holds the front axle.
			int r = (i * 2) + 1;
			int a = i * 2;

			runners[a] = trailer.axle.GetComponent<Runner>();
			runners[r] = trailer.target.GetComponent<Runner>();

			//pass the track
			runners[a].track = track;
			runners[r].track = track;

			//offset the distance
			distance += railVehicles[i].GetComponent<RailVehicle>().rearExtent;
			runners[a].startDistance = distance;
			distance += Vector3.Distance(trailer.axle.position, trailer.target.position);
			runners[r].startDistance = distance;
			distance += railVehicles[i].GetComponent<RailVehicle>().frontExtent;
		
			movements[a] = trailer.axle.GetComponent<Movement>();
			movements[r] = trailer.target.GetComponent<Movement>();

			movements[a].maxSpeed = speed;
			movements[r].maxSpeed = speed;
		}
	}

	public void DestroyTrain() {
		for(int i = railVehicles.Length -1; i >= 0; i--) {
			Destroy(railVehicles[i]);
		}

		Destroy(gameObject);
	}

	void Update() {
		if (movements != null) {
			//Destroy train if reach the end of the track
			for(int i = 0; i < movements.Length; i++) {
				if(movements[i]) {
					movements[i].maxSpeed = speed;
				}

				if ( runners[i].track == null) DestroyTrain();
			}
		}
	}
	
	GameObject RigObject(GameObject obj) {
		RailVehicle railVehicle = obj.GetComponent<RailVehicle>();

		if (!railVehicle) {
			return null;
		}

		GameObject wagon = new GameObject("Wagon");
		wagon.transform.parent = transform;
		wagon.transform.position = Vector3.zero;
		wagon.transform.rotation = Quaternion.identity;

		obj.transform.parent = wagon.transform;
		obj.transform.position = Vector3.zero;
		obj.transform.rotation = Quaternion.identity;

		GameObject axle1 = CreateAxle();
		axle1.transform.parent = wagon.transform;
		axle1.transform.position = new Vector3(railVehicle.frontAxle.position.x, 
		                                       0, railVehicle.frontAxle.position.z);
		

		railVehicle.frontAxle.parent = axle1.transform;

		GameObject axle2 = CreateAxle();
		axle2.transform.parent = wagon.transform;
		axle2.transform.position = new Vector3(railVehicle.rearAxle.position.x, 
		                                       0, railVehicle.rearAxle.position.z);
		

		railVehicle.rearAxle.parent = axle2.transform;

		Trailer trailer = obj.AddComponent<Trailer>();
		trailer.target = axle1.transform;
		trailer.axle = axle2.transform;
		// offset is the front axle's position in the vehicle's local space, so the Trailer keeps
		// that axle at the same spot on the body.
		trailer.offset = obj.transform.InverseTransformPoint(axle1.transform.position);

		return wagon;
	}

	GameObject CreateAxle() {
		GameObject axle = new GameObject("Axle");
		axle.AddComponent<Movement>();

		return axle;
	}
}
