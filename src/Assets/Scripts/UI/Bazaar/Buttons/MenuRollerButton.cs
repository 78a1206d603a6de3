/*
 * A roller button that checks MenuControl.inputEnabled only at touch down. Drag and up follow that
 * decision, so a touch begun with input enabled still finishes if input is turned off mid-gesture.
 */
using UnityEngine;

public class MenuRollerButton : RollerButton
{
	bool isValidInput = false;

	public override void OnTouchDown()
    {
		isValidInput = MenuControl.inputEnabled;
		if(isValidInput)
		{
			base.OnTouchDown();
			SFXManager.Instance.PlayButtonSound();
		}
    }

    public override void OnTouchDrag()
    {
        if (isValidInput) base.OnTouchDrag();
    }

    public override void OnTouchUp()
    {
		if(isValidInput) base.OnTouchUp();
    }
}
