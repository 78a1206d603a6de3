/*
 * Roller moving along local y. Vertical drags add speed scaled by screen height, and reverse is
 * not checked.
 */
using UnityEngine;

public class VerticalRoller : Roller
{
	protected override void CalcFactors()
	{
		normalizeFactor = 1f / Screen.height * speedFactor;
	}
	
	public override void Dragged(Vector2 touchPoint)
	{
		speed += (touchPoint.y - lastTouchPoint.y) * normalizeFactor;
		lastTouchPoint = touchPoint;
	}
	
	protected override void ApplyMove()
	{
		tf.localPosition = new Vector3(initialPosition.x, currentCoord, initialPosition.z);
	}
}
