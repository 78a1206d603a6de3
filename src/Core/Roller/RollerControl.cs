/*
 * Passes touch down, drag and release straight to the roller, using the current mouse position.
 */
using UnityEngine;

public class RollerControl : Touchable
{
	public Roller roller;
	
	public override void OnTouchDown()
	{
		roller.Pressed(Input.mousePosition);
	}
	
	public override void OnTouchDrag()
	{
		roller.Dragged(Input.mousePosition);
	}
	
	public override void OnTouchUp()
	{
		roller.Released();
	}
}
