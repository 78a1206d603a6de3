/*
 * Turns mouse events on this object's collider into touch callbacks that subclasses can override.
 * Each callback carries the pointer's screen position, and the base versions do nothing.
 */
using UnityEngine;

public class MultiTouchable : MonoBehaviour
{
	public virtual void OnTouchDown(Vector2 touchPosition)
	{
	}
	
	public virtual void OnTouchDrag(Vector2 touchPosition)
	{
	}
	
	public virtual void OnTouchUp()
	{
	}
	
	private void OnMouseDown()
	{
		OnTouchDown(Input.mousePosition);
	}
	
	private void OnMouseDrag()
	{
		OnTouchDrag(Input.mousePosition);
	}
	
	private void OnMouseUp()
	{
		OnTouchUp();
	}
}
