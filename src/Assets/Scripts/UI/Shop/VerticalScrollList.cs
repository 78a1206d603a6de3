/*
 * Stacks items downward under the list's transform and tracks their total length, which sets how
 * far the list can scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalScrollList : VerticalRoller
{
    public float viewHeight = 2;
    public float offset = 0;

    float length = 0;
    protected List<Transform> items = new List<Transform>();

    public override void Init()
    {
        base.Init();

        start = initialPosition.y;
        MoveToStart();
    }

    public void AddElement(Transform elementTF, float height)
    {
        elementTF.parent = tf;
        // Each item is centred in its slot. With length 1 and height 0.5 it sits at y -1.25, and
        // the next slot starts at 1.5 plus offset.
        elementTF.localPosition = new Vector3(0, -(length + height / 2), 0);
        length += height + offset;
        items.Add(elementTF);
    }

    public void RefreshEnd()
    {
        // The end goes past start only by the part that does not fit: a length of 3 in a view of 2
        // gives start + 1, and shorter content gives start.
        end = start + Mathf.Max(0, length - viewHeight);
    }

    public void Clear()
    {
        foreach (Transform item in items)
        {
            Destroy(item.gameObject);
        }

        items.Clear();
        length = 0;

        MoveToStart();
    }
}
