/*
 * In Awake, builds one random vehicle of the chosen type and turns it into a static prop under
 * this object. Its joint, rigidbodies, colliders and some gameplay components are destroyed. This
 * object's own BoxCollider and rigidbody are then sized from the vehicle's mesh bounds before the
 * vehicle is parented and zeroed in place.
 */
using UnityEngine;

public class SpawnRandomVehicle : MonoBehaviour {

	public Vehicle.Type type;

	// Use this for initialization
	void Awake () {

		// The index is taken before the null check, so CreateRandom must return at least one
		// element.
		GameObject vehicle = SingletonBehaviour<VehicleFactory>.instance.CreateRandom(1, type, false) [0];

		if (vehicle != null)
		{
			var joint = vehicle.GetComponentInChildren<ConfigurableJoint>();

			if(joint != null){
				Destroy(joint); 
			}

            var rigidbodys = vehicle.GetComponentsInChildren<Rigidbody>();

			if(rigidbodys != null)
			{
				foreach (var rigidbody in rigidbodys)
				{
					Destroy(rigidbody); 
				}
			}

			var colliders = vehicle.GetComponentsInChildren<Collider>();
			
			if(colliders != null)
			{
				foreach (var collider in colliders)
				{
					Destroy(collider); 
				}
			}

            var resets = vehicle.GetComponentInChildren<ResetOnCollisionsTrailer>();

            if (resets != null)
            {
                Destroy(resets); 
            }

            var renderers = vehicle.GetComponentsInChildren<MeshRenderer>();

            // The bounds start as a zero-size box at the vehicle's position, so that point is
            // always included; renderers whose names contain shadow are left out.
            Bounds textBounds = new Bounds(vehicle.transform.position, Vector3.zero);
			for (int i = 0; i < renderers.Length; i++) {
                if (!renderers[i].name.ToLower().Contains("shadow"))
                    textBounds.Encapsulate(renderers[i].bounds);
			}

            // This object needs a BoxCollider for the lines below to run.
            var box = (BoxCollider)this.collider;
            box.size = vehicle.transform.InverseTransformDirection(textBounds.size);
            box.center = vehicle.transform.InverseTransformPoint(textBounds.center);

            if (this.rigidbody)
            {
                // Mass grows with the product of the half-extents times 300, limited to 1000–2000.
                // For example, half-extents of 1, 1 and 2 give 600, which is raised to 1000.
                this.rigidbody.mass = Mathf.Clamp(textBounds.extents.x * textBounds.extents.y * textBounds.extents.z * 300.0f, 1000.0f, 2000.0f);
            }

            var trailer = vehicle.GetComponentInChildren<Trailer>();

            if (trailer != null)
            {
                Destroy(trailer);
            }

            vehicle.transform.parent = transform;
            vehicle.transform.localPosition = Vector3.zero;
            vehicle.transform.localRotation = Quaternion.identity;
		}
		else {
			Debug.LogWarning("Spawn random vehicle failed !");		
		}
	}
}
