/*
 * Lays out elements in a horizontal roller by cycling through slot transforms. Each new element
 * takes the next slot's current position, and that slot then moves one element length plus offset
 * to the right, so slots act as rows and elements fill columns. Init records the slots' starting
 * positions so Clear can reset them. FitBoundsToLength and RefreshEnd set the roller's bounds from
 * the column count.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalScrollList : HorizontalRoller
{
    public float elementLength = 0;
    public float offset = 0;

    public Transform[] slots = null;
    private Vector3[] initialSlotPositions;

    protected int elementCount = 0;
    protected List<Transform> items = new List<Transform>();

    int ColumnCount
    {
        // Rounds elementCount over the slot count up; for example, 5 elements in 2 slots give
        // (5-1)/2+1 = 3. With no elements, C# division truncates toward zero, giving 1 for two or
        // more slots and 0 for one slot.
        get { return (elementCount - 1) / slots.Length + 1; }
    }

    public override void Init()
    {
        base.Init();

        initialSlotPositions = new Vector3[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            initialSlotPositions[i] = slots[i].localPosition;
        }
    }

    public virtual void AddElement(Transform elementTF)
    {
        elementTF.parent = tf;
        // The slot index cycles with the count. With 3 slots, the fourth element (count 3) goes
        // back to slot 0, one column further right.
        Transform currentSlot = slots[elementCount % slots.Length];
        Vector3 newTFPos = currentSlot.localPosition;
        elementTF.localPosition = newTFPos;
        currentSlot.localPosition = ChangedPos(newTFPos);
        items.Add(elementTF);
        elementCount++;
    }

    protected virtual Vector3 ChangedPos(Vector3 pos)
    {
        pos.x += elementLength + offset;
        return pos;
    }

    /// <summary>
    /// If the content is shorter than twice the UI range, start and end are set equal so the list
    /// cannot scroll. Otherwise start lies left of end by the overflow; for example, with UIRange 5
    /// and length 14 the scroll span is 14 - 10 = 4.
    /// </summary>
    public void FitBoundsToLength()
    {
        float ownLen = GetLength();
        if (ownLen < Device.UIRange*2)
        {
            end = -ownLen / 2 + elementLength / 2 + offset;
            start = end;
        }
        else
        {
            end = -Device.UIRange + elementLength / 2 + offset;
            start = end - (ownLen - 2 * Device.UIRange);
        }
		
        MoveToEnd();
    }

    /// <summary>
    /// Sets only end, to the same value GetLength returns, and leaves start unchanged.
    /// </summary>
    public void RefreshEnd()
    {
        end = ColumnCount * (elementLength + offset) + offset;
    }

    public float GetLength()
    {
        return ColumnCount * (elementLength + offset) + offset;
    }

    /// <summary>
    /// Resets the count and slot positions along with destroying the items, so elements added
    /// afterwards start again from the first column.
    /// </summary>
    public void Clear()
    {
        elementCount = 0;
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].localPosition = initialSlotPositions[i];
        }

        foreach (Transform item in items)
        {
            Destroy(item.gameObject);
        }
		
        items.Clear();

        MoveToStart();
    }
}
