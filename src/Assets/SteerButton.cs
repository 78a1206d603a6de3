/*
 * Holds whether the button is being touched, set on touch down and cleared on touch up, for
 * ControlButtons to read as steering.
 */
using UnityEngine;

public class SteerButton : Touchable
{
    public bool pressed;

    public override void OnTouchDown()
    {
        pressed = true;
    }

    public override void OnTouchUp()
    {
        pressed = false;
    }
}
