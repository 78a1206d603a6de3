/*
 * Roller that moves along local x and turns horizontal drag distance into speed scaled by screen
 * width.
 */
using UnityEngine;

public class HorizontalRoller : Roller
{
	protected override void CalcFactors()
	{
		// With speedFactor 1 on a screen 1000 pixels wide, a 100-pixel drag adds 0.1 to speed.
		normalizeFactor = 1f / Screen.width * speedFactor;
	}
	
	public override void Dragged(Vector2 touchPoint)
	{
		if (reverse)
			speed -= (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
		else
			speed += (touchPoint.x - lastTouchPoint.x) * normalizeFactor;
		
		lastTouchPoint = touchPoint;
	}
	
	protected override void ApplyMove()
	{
		tf.localPosition = new Vector3(currentCoord, initialPosition.y, initialPosition.z);
	}
}
