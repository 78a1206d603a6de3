/*
 * Forwards this object's mouse down, drag and up messages to touch callbacks without a position;
 * they do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class Touchable : MonoBehaviour
{
	public virtual void OnTouchDown()
	{
	}
	
	public virtual void OnTouchDrag()
	{
	}
	
	public virtual void OnTouchUp()
	{
	}
	
	private void OnMouseDown()
	{
		OnTouchDown();
	}
	
	private void OnMouseDrag()
	{
		OnTouchDrag();
	}
	
	private void OnMouseUp()
	{
		OnTouchUp();
	}
}
