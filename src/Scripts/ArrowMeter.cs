/*
 * Slides a UI arrow along one axis to follow a sprite's fill amount. Its starting local position
 * is offset by the unfilled share of range.
 */
using UnityEngine;

public class ArrowMeter : MonoBehaviour 
{
	public enum Orientation
	{
		Horizontal,
		Vertical
	}
	
	public UISprite sprite;
	public Orientation orientation = Orientation.Vertical;
	public float range = 100;
	
	private float postionY;
	private float positionX;
	
	void Start()
	{		
		// Only the axis that moves is captured at start; the other axis keeps whatever value it
		// has each frame.
		if( orientation == Orientation.Vertical )
		{
			postionY = transform.localPosition.y;
		}
		else if( orientation == Orientation.Horizontal )
		{
			positionX = transform.localPosition.x;
		}	
	}
	
	void Update () 
	{
		if(sprite)
		{
			if( orientation == Orientation.Vertical )
			{
				// With fill 0.4 and range 100, the arrow sits 60 units below its start; full fill
				// returns it to the start.
				transform.localPosition = new Vector3(transform.localPosition.x, postionY - (range - range * sprite.fillAmount) ,transform.localPosition.z);
			}
			else if( orientation == Orientation.Horizontal )
			{
				transform.localPosition = new Vector3(positionX - (range - range * sprite.fillAmount), transform.localPosition.y,transform.localPosition.z);
			}
		}
	}
}
