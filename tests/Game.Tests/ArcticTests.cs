using UnityEngine;
using Xunit;

public class ArcticTests : Scene
{
	static GameObject Car(Vector3 position, params System.Type[] components)
	{
		var car = Inactive("Player", components);
		car.AddComponent<BoxCollider>();
		if (!car.rigidbody) car.AddComponent<Rigidbody>();
		car.rigidbody.useGravity = false;
		car.tag = "Player";
		car.transform.position = position;
		return car;
	}

	static SnowStorm Storm(GameObject player)
	{
		player.SetActive(true);
		var storm = Inactive("Storm", typeof(Movement), typeof(SnowStorm));
		storm.GetComponent<SnowStorm>().player = player.transform;
		storm.GetComponent<SnowStorm>().delay = 0.1f;
		storm.SetActive(true);
		return storm.GetComponent<SnowStorm>();
	}

	[Fact]
	public void StormOvertakingTheCarLosesOnceAndStops()
	{
		int lost = 0;
		Messenger<bool>.AddListener("CompleteLevel", win => { if (!win) lost++; });
		SnowStorm storm = Storm(Car(new Vector3(0, 0, -5)));
		PlayerLoop.Frame();
		storm.SendMessage("StartStorm");
		PlayerLoop.Frames(15);
		Assert.Equal(1, lost);
		Assert.False(storm.GetComponent<Movement>().enabled);
	}

	[Fact]
	public void CarAheadOfTheStormKeepsPlayingAndTheMeterFollowsTheProgress()
	{
		Messenger<bool>.AddListener("CompleteLevel", win => Assert.Fail("lost"));
		SnowStorm storm = Storm(Car(new Vector3(0, 0, 75)));
		storm.SendMessage("StartStorm");
		PlayerLoop.Frames(15);
		Assert.True(storm.GetComponent<Movement>().enabled);
		Assert.Equal(0.25f, storm.Progress, 3);
	}

	[Fact]
	public void StalactitesFallWhenThePlayerPasses()
	{
		var trigger = Inactive("Stalactites", typeof(MeshRenderer), typeof(BoxCollider), typeof(Stalactite));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		var bodies = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			bodies[i] = new GameObject("Ice" + i, typeof(BoxCollider), typeof(Rigidbody));
			bodies[i].transform.position = new Vector3(0, 20 + 3 * i, 0);
			bodies[i].rigidbody.isKinematic = true;
			bodies[i].rigidbody.useGravity = false;
		}
		trigger.GetComponent<Stalactite>().prefabs = bodies;
		trigger.GetComponent<Stalactite>().maxDelay = 0.2f;
		trigger.SetActive(true);
		var car = Car(new Vector3(0, 0, -10));
		car.SetActive(true);
		PlayerLoop.Frame();
		Assert.True(bodies[0].rigidbody.isKinematic);
		car.transform.position = Vector3.zero;
		PlayerLoop.Frames(25);
		foreach (GameObject b in bodies)
		{
			Assert.True(b.rigidbody.useGravity);
			Assert.False(b.rigidbody.isKinematic);
		}
	}

	[Fact]
	public void BouldersSpeedUpWhenTriggeredAndStopRollingAtTheTrackEnd()
	{
		var track = new GameObject("Track");
		for (int i = 0; i < 2; i++)
		{
			var point = new GameObject("P" + i).transform;
			point.position = new Vector3(0, 0, 10 * i);
			point.parent = track.transform;
		}
		track.AddComponent<BezierTrack>();
		var boulder = Inactive("Boulder", typeof(BoxCollider), typeof(IceBouler), typeof(Rotate));
		boulder.GetComponent<Movement>().maxSpeed = 0f;
		boulder.GetComponent<Runner>().track = track.GetComponent<BezierTrack>();
		boulder.GetComponent<Rotate>().speed = 90f;
		boulder.SetActive(true);
		var trigger = Inactive("Trigger", typeof(BoxCollider), typeof(IceBoulder));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		trigger.transform.position = new Vector3(0, 0, 50);
		trigger.GetComponent<IceBoulder>().prefabs = new[] { boulder };
		trigger.SetActive(true);
		var car = Car(new Vector3(0, 0, 40));
		car.SetActive(true);
		PlayerLoop.Frames(5);
		Assert.NotEqual(Quaternion.identity, boulder.transform.rotation);
		Assert.False(boulder.GetComponent<Runner>().endOfTrack);
		car.transform.position = trigger.transform.position;
		PlayerLoop.Frames(50);
		Assert.Equal(25f, boulder.GetComponent<Movement>().maxSpeed);
		Assert.True(boulder.GetComponent<Runner>().endOfTrack);
		Assert.Equal(0f, boulder.GetComponent<Rotate>().speed);
	}
}
