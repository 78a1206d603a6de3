/*
 * Changes one axis of a transform's position or rotation. Vector3 is a value type, so each method
 * reads the whole vector, changes one part and writes it back. It can also copy the world position
 * and rotation from another transform, or find or add a component.
 */
using UnityEngine;

public static class TransformExtensions
{
	public static void SetLocalPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.localPosition;
		position.x = x;
		transform.localPosition = position;
	}
	
	public static void SetLocalPositionY(this Transform transform, float y)
	{
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}
	
	public static void SetPositionX(this Transform transform, float x)
	{
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}
	
	public static void SetLocalEulerZ(this Transform transform, float z)
	{
		Vector3 euler = transform.localEulerAngles;
		euler.z = z;
		transform.localEulerAngles = euler;
	}
	
	public static void CopyPosRotFrom(this Transform transform, Transform source)
	{
		// Copies world values, so the result does not depend on the two parents.
		transform.position = source.position;
		transform.rotation = source.rotation;
	}
	
	public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		// Returns the existing component of type T and adds one only when none is found.
		return component != null ? component : gameObject.AddComponent<T>();
	}
}
