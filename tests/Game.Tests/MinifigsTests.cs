using UnityEngine;
using Xunit;

public class MinifigsTests : Scene
{
	[Fact]
	public void FaceShiftsUvsToTheExpressionCell()
	{
		var go = Inactive("Face", typeof(MeshFilter), typeof(MinifigFace));
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh { uv = new[] { new Vector2(0, 0), new Vector2(1, 1) } };
		go.GetComponent<MinifigFace>().expression = MinifigFacialExpression.Pilot_Smile;
		go.SetActive(true);
		PlayerLoop.Frame();
		Vector2[] uv = go.GetComponent<MeshFilter>().mesh.uv;
		Assert.Equal(new Vector2(0.625f, -0.25f), uv[0]);
		Assert.Equal(new Vector2(1.625f, 0.75f), uv[1]);
		go.SendMessage("SetExpression", MinifigFacialExpression.FireFighterChief_Happy);
		Assert.Equal(new Vector2(0, 0), go.GetComponent<MeshFilter>().mesh.uv[0]);
	}
}
