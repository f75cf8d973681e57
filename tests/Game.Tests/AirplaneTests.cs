using UnityEngine;
using Xunit;

public class AirplaneTests : Scene
{
	static GameObject Plane()
	{
		var player = Inactive("Player", typeof(Runner), typeof(AirplaneTrackSlider), typeof(BoxCollider), typeof(Rigidbody));
		player.tag = "Player";
		player.rigidbody.useGravity = false;
		return player;
	}

	[Fact]
	public void SliderEasesTheRunnerTowardTheHeldLane()
	{
		var player = Plane();
		player.SetActive(true);
		var runner = player.GetComponent<Runner>();
		Input.SetAxis("Horizontal", 1f);
		PlayerLoop.Frame();
		float expected = Mathf.Lerp(0f, 8f, Time.fixedDeltaTime * 10f);
		Assert.Equal(expected, runner.offset, 4);
		Input.SetAxis("Horizontal", 0f);
		PlayerLoop.Frame();
		Assert.Equal(Mathf.Lerp(expected, 0f, Time.fixedDeltaTime * 10f), runner.offset, 4);
	}

	[Fact]
	public void LandingSteersOutOfABlockedLane()
	{
		var player = Plane();
		player.transform.position = new Vector3(0, 0, -10);
		player.SetActive(true);
		var strip = Inactive("Landing", typeof(BoxCollider), typeof(TrackLane), typeof(AirplaneLanding));
		strip.GetComponent<BoxCollider>().isTrigger = true;
		strip.GetComponent<TrackLane>().m_lane = TrackLane.Lane.Middle | TrackLane.Lane.Left;
		strip.GetComponent<AirplaneLanding>().trackLane = strip.GetComponent<TrackLane>();
		strip.SetActive(true);
		PlayerLoop.Frame();
		player.transform.position = Vector3.zero;
		PlayerLoop.Frames(200);
		Assert.False(player.GetComponent<AirplaneTrackSlider>().enabled);
		Assert.InRange(player.GetComponent<Runner>().offset, 7.5f, 8f);
	}

	[Fact]
	public void DistantPanelFadesWithTheCameraDistance()
	{
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
		var panel = new GameObject("Panel", typeof(UIPanel), typeof(UIFadeWhenFarCamera));
		panel.transform.position = new Vector3(0, 0, 150);
		PlayerLoop.Frame();
		Assert.Equal(0.5f, panel.GetComponent<UIPanel>().alpha, 4);
	}

	[Fact]
	public void HitSlowsThePlaneToAStopAndRestoresItAfterThreeSeconds()
	{
		var camera = new GameObject("Camera", typeof(Camera), typeof(AirplaneCamera)) { tag = "MainCamera" };
		var player = Plane();
		player.AddComponent<Movement>().maxSpeed = 60f;
		var speedDown = player.AddComponent<SpeedDown>();
		speedDown.rotation = new GameObject("Model").AddComponent<AirplaneRotation>();
		player.SetActive(true);
		PlayerLoop.Frame();
		player.SendMessage("OnBackward");
		Assert.True(camera.GetComponent<AirplaneCamera>().crash);
		Assert.False(speedDown.rotation.activeRotation);
		PlayerLoop.Frames(50);
		Assert.Equal(0f, player.GetComponent<Movement>().maxSpeed);
		player.SendMessage("OnBackward");
		PlayerLoop.Frames(105);
		Assert.Equal(60f, player.GetComponent<Movement>().maxSpeed);
		Assert.False(camera.GetComponent<AirplaneCamera>().crash);
	}
}
