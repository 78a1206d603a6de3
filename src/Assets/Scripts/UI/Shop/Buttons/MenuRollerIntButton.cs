/*
 * An int roller button that accepts a touch only if MenuControl.inputEnabled is true at touch
 * down, then passes that touch's drag and release through. It plays no sound.
 */
using UnityEngine;

public class MenuRollerIntButton : RollerIntButton
{
    bool isValidInput = false;

    public override void OnTouchDown()
    {
        isValidInput = MenuControl.inputEnabled;
        if (isValidInput)
        {
            base.OnTouchDown();
        }
    }

    public override void OnTouchDrag()
    {
        if (isValidInput) base.OnTouchDrag();
    }

    public override void OnTouchUp()
    {
        if (isValidInput) base.OnTouchUp();
    }
}
