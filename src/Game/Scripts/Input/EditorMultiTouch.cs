/*
 * Touch record with position, phase and a finger id.
 */
using UnityEngine;

internal struct EditorMultiTouch
{
	public Vector2 position;
	public TouchPhase phase;
	public int fingerId;
}
