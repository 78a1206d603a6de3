/*
 * Shows the target's nitro tank count. SetTarget must come before Refresh.
 */
using UnityEngine;

public class NitroDisplay : MonoBehaviour
{
    public TextMesh display;
    Nitro target;

    public void SetTarget(Nitro newTarget)
    {
        target = newTarget;
    }

    public void Refresh()
    {
        display.text = target.tanks.ToString();
    }
}
