/*
 * Shows the target car's current hitpoints. SetTarget must come before Refresh, which reads the
 * value again on each call.
 */
using UnityEngine;

public class HitpointDisplay : MonoBehaviour
{
    public TextMesh display;
    Car target;

    public void SetTarget(Car newTarget)
    {
        target = newTarget;
    }

    public void Refresh()
    {
        display.text = target.hitpoints.ToString();
    }
}
