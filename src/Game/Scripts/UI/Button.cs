/*
 * Touch down calls methodToCall by name on control through Invoke.
 */
using UnityEngine;

public class Button : Touchable
{
	public MonoBehaviour control;
	public string methodToCall;
	
	public override void OnTouchDown()
	{
		control.Invoke(methodToCall, 0f);
	}
}
