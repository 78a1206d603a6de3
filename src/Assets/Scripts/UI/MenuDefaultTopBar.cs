/*
 * A top bar whose back and options actions forward to MenuControl.instance.
 */
using UnityEngine;

public class MenuDefaultTopBar : MonoBehaviour
{
    public TextMesh label;

    void BackAction()
    {
        MenuControl.instance.GoBack();
    }

    void OptionsAction()
    {
        MenuControl.instance.ShowOptions();
    }
}
