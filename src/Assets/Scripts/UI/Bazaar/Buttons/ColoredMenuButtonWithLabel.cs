/*
 * Adds a text label to the colored menu button. Each overload applies the base color setup first
 * and then writes the label.
 */
using UnityEngine;

public class ColoredMenuButtonWithLabel : ColoredMenuButton
{
    public TextMesh labelDisplay;

    public void Set(MonoBehaviour target, string actionName, MenuButtonColor color, string label)
    {
        this.Set(target, actionName, color);

        labelDisplay.text = label;
    }

    public void SetDisplay(MenuButtonColor color, string label)
    {
        SetDisplay(color);
        labelDisplay.text = label;
    }
}
