/*
 * Forwards touches to a roller for scrolling. A short touch that stays near its start counts as a
 * tap and is reported as ButtonPressed(id).
 */
using UnityEngine;


public class RollerIntButton : Touchable
{
    public Roller roller;
    public IIntButtonReceiver receiver;
    public int id;

    float pressedTime = 0;

    /// <summary>
    /// Awake turns the 5-pixel deadzone into a squared fraction of screen height for the
    /// SqrMagnitude test; on a 1000-pixel-tall screen it becomes 0.000025.
    /// </summary>
    float deadzoneLength = 5f;
    bool hasLeftDeadzone = false;

    Vector2 initialInput;

    void Awake()
    {
        deadzoneLength /= Screen.height;
        deadzoneLength *= deadzoneLength;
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
            Vector2 distDeltaPixels = (Vector2) Input.mousePosition - initialInput;
            // Each axis is divided by its own screen size, so on a landscape screen more
            // horizontal than vertical pixels are needed to leave the deadzone.
            Vector2 distDelta = new Vector2(distDeltaPixels.x/Screen.width, distDeltaPixels.y/Screen.height);
            if (Vector2.SqrMagnitude(distDelta) > deadzoneLength) hasLeftDeadzone = true;
        }

        roller.Dragged(Input.mousePosition);
    }

    public override void OnTouchUp()
    {
        // A tap needs less than 0.5 s and no exit from the deadzone; the roller is released either
        // way.
        if (!hasLeftDeadzone && Time.time - pressedTime < 0.5f) receiver.ButtonPressed(id);
        roller.Released();
    }
}
