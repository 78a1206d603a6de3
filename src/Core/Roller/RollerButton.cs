/*
 * Drives a roller like RollerControl and also treats a short, nearly still touch as a click. On
 * release, methodToCall runs on control if under half a second has passed since the press and the
 * drag never left the dead zone.
 */
using UnityEngine;

public class RollerButton : Touchable
{
	public Roller roller;
	public MonoBehaviour control;
	public string methodToCall;
	private float pressedTime;
	private bool hasLeftDeadzone;
	private Vector2 initialInput;
	private float deadzoneLength = 10f;
	
	private void Awake()
	{
		deadzoneLength /= Screen.height;
		// The length is squared so it can be compared with SqrMagnitude. On a screen 1000 pixels
		// tall, 10 pixels becomes 0.01 and then 0.0001.
		deadzoneLength = deadzoneLength * deadzoneLength;
	}
	
	public override void OnTouchDown()
	{
		roller.Pressed(Input.mousePosition);
		initialInput = Input.mousePosition;
		pressedTime = Time.time;
		hasLeftDeadzone = false;
	}
	
	public override void OnTouchDrag()
	{
		if (!hasLeftDeadzone)
		{
			Vector2 dragPos = (Vector2)Input.mousePosition - initialInput;
			Vector2 relDragPos = new Vector2(dragPos.x / Screen.width, dragPos.y / Screen.height);
			
			if (Vector2.SqrMagnitude(relDragPos) > deadzoneLength)
				hasLeftDeadzone = true;
		}
		
		roller.Dragged(Input.mousePosition);
	}
	
	public override void OnTouchUp()
	{
		if (!hasLeftDeadzone && Time.time - pressedTime < 0.5f && control)
			control.Invoke(methodToCall, 0f);
		
		roller.Released();
	}
}
