/*
 * Serializable point index plus a direction flag for a moving object.
 */
using UnityEngine;
using System;

[Serializable]
public class MovingObjectData {
    public int point;
    public bool forward;
}
