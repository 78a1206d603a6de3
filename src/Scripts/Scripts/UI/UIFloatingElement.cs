/*
 * Shifts the element's local x once on Awake to fit the screen, then removes this component.
 */
using UnityEngine;

public class UIFloatingElement : MonoBehaviour
{
	public UIFloatSide side;
	public UIFloatType type;
	private float designLimit = 1.7777f;
	
	private void Awake()
	{
		AdjustPosition();
	}
	
	public void AdjustPosition()
	{
		Vector3 newLocalPosition = transform.localPosition;
		
		if (type == UIFloatType.Relative)
		{
			int divider = side == UIFloatSide.Left ? -1 : 1;
			float maxOffset = Device.UIRange * divider;
			// Relative keeps the distance to the side edge. On a 4:3 landscape screen, UIRange is
			// about 1.333, so a right-side element at 1.5 moves to about 1.056.
			newLocalPosition.x = transform.localPosition.x - designLimit * divider + maxOffset;
		}
		else
			newLocalPosition.x = transform.localPosition.x / designLimit * Device.UIRange;
		
		transform.localPosition = newLocalPosition;
		Destroy(this);
	}
	
	public enum UIFloatSide
	{
		Left,
		Right
	}
	
	public enum UIFloatType
	{
		Relative,
		Proportional
	}
}
