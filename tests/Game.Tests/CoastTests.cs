using UnityEngine;
using Xunit;

public class CoastTests : Scene
{
	[Fact]
	public void WithoutAnOceanFloatersHoldTheirHeightAndSharksCircleAtTheirDistance()
	{
		var floater = new GameObject("Dinghy", typeof(AboveWaterObject));
		floater.GetComponent<AboveWaterObject>().height = 2f;
		var target = new GameObject("Boat");
		target.transform.position = new Vector3(5, 0, 5);
		var shark = Inactive("Shark", typeof(CircleBehavior));
		shark.GetComponent<CircleBehavior>().target = target.transform;
		shark.GetComponent<CircleBehavior>().distance = 4f;
		shark.SetActive(true);
		PlayerLoop.Frames(10);
		Assert.Equal(2f, floater.transform.position.y, 4);
		Vector3 d = shark.transform.position - target.transform.position;
		d.y = 0f;
		Assert.Equal(4f, d.magnitude, 3);
	}
}
