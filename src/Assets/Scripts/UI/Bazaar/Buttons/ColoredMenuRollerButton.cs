/*
 * A roller-style menu button with a colored underlay. SetDisplay stores a color and shows the
 * matching long button sprite, ToggleColor switches between that sprite and gray without losing
 * the color, and the underlay is turned 180 degrees from touch down until touch up.
 */
using UnityEngine;

public class ColoredMenuRollerButton : MenuRollerButton
{
    public SpriteRenderer underlay;
    public MenuButtonColor currentColor;

    public void SetDisplay(MenuButtonColor color)
    {
        currentColor = color;
        RefreshColor();
    }

    void RefreshColor()
    {
        underlay.sprite = SpriteManager.Instance.GetLongButton(currentColor);
    }

    public void ToggleColor(bool enable)
    {
        if (enable)
        {
            RefreshColor();
        }
        else
        {
            underlay.sprite = SpriteManager.Instance.menuButtonLongGray;
        }
    }

    public override void OnTouchDown()
    {
        base.OnTouchDown();
		underlay.transform.SetLocalEulerZ(180f);
    }

    public override void OnTouchUp()
    {
        base.OnTouchUp();
		underlay.transform.SetLocalEulerZ(0f);
    }
}
