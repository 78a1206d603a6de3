/*
 * Plain copy of position, Euler rotation and scale as vectors.
 */
using UnityEngine;

public struct TransformSnapshot
{
	public Vector3 position;
	public Vector3 eulerRotation;
	public Vector3 scale;
}
