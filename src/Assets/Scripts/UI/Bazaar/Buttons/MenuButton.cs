/// <summary>
/// A button that ignores touch down, drag and up while MenuControl.inputEnabled is false, and plays
/// the button sound on each accepted touch down.
/// </summary>
public class MenuButton : Button
{
    public override void OnTouchUp()
    {
        if (MenuControl.inputEnabled) base.OnTouchUp();
    }

    public override void OnTouchDrag()
    {
        if (MenuControl.inputEnabled) base.OnTouchDrag();
    }

    public override void OnTouchDown()
    {
        if (MenuControl.inputEnabled)
        {
            base.OnTouchDown();
            SFXManager.Instance.PlayButtonSound();
        }
        else return;
    }
}
