/*
 * Touch area that turns drags into showcase spin. A short tap that stays inside a small deadzone
 * toggles showcase mode on the details pane instead.
 */
using UnityEngine;

public class MenuCarShowcaseRotatorButton : Touchable
{
	private MenuCarShowcase showcase;
	public CarDetailsPane detailsPane;
	
	private Vector2 lastInput;
	private Vector2 totalDelta;
	
	private float pressedTime;
	private bool hasLeftDeadzone;
	private float deadzoneLength = 10;

	void Awake()
	{
		this.showcase = detailsPane.carShowcase;
		
		// The 10-pixel deadzone becomes a fraction of screen height and is then squared, to
		// compare with SqrMagnitude. On a 1000-pixel screen that gives 0.0001.
		deadzoneLength /= Screen.height;
		deadzoneLength *= deadzoneLength;
	}
	
	public override void OnTouchDown()
	{
		showcase.StartRotating();
		
		lastInput = Input.mousePosition;
		pressedTime = Time.time;
		hasLeftDeadzone = false;
		totalDelta = Vector2.zero;
	}
	
	public override void OnTouchDrag()
	{
		// Each frame's movement is normalized per axis by screen size. It feeds the spin speed and
		// also adds to the total drag distance.
		Vector2 deltaInput = (Vector2)Input.mousePosition - lastInput;
		lastInput = Input.mousePosition;
		Vector2 normalizedDelta = new Vector2(deltaInput.x / Screen.width, deltaInput.y / Screen.height);
		showcase.Rotate(normalizedDelta);
		totalDelta += normalizedDelta;
		
		if(!hasLeftDeadzone && Vector2.SqrMagnitude(totalDelta) > deadzoneLength)
		{
			hasLeftDeadzone = true;
		}
	}
	
	public override void OnTouchUp()
	{
		// It counts as a tap only if released within 0.5 s and never past the deadzone.
		if(!hasLeftDeadzone && Time.time - pressedTime < 0.5f)
		{
			detailsPane.ToggleShowcaseMode();
		}
	
		showcase.StopRotating();
	}
}
