/*
 * Base for touch-driven scrolling along one axis between start and end. Pressed enables Update,
 * and each subclass's Dragged adds speed. Each frame, Update adds speed to the coordinate, clamps
 * it, damps the speed and lets ApplyMove place the transform. When speed drops below the threshold
 * while the roller is not held, the component disables itself until the next press.
 */
using UnityEngine;

public abstract class Roller : MonoBehaviour
{
	protected Transform tf;
	public float start;
	public float end;
	public float speedFactor = 1f;
	public bool reverse;
	protected Vector3 initialPosition;
	protected float currentCoord;
	protected float speed;
	protected float speedSleepTreshold = 0.005f;
	protected float normalizeFactor = 1f;
	protected bool isHeld;
	protected Vector2 lastTouchPoint;
	private bool initialized;
	
	protected abstract void CalcFactors();
	public abstract void Dragged(Vector2 touchPoint);
	protected abstract void ApplyMove();
	
	private void Awake()
	{
		// Skips setup when Init was already called directly before Awake.
		if (!initialized)
			Init();
	}
	
	public virtual void Init()
	{
		tf = transform;
		initialPosition = tf.localPosition;
		CalcFactors();
		enabled = false;
		initialized = true;
	}
	
	public virtual void Pressed(Vector2 touchPoint)
	{
		enabled = true;
		isHeld = true;
		lastTouchPoint = touchPoint;
	}
	
	public virtual void Released()
	{
		isHeld = false;
	}
	
	private void Update()
	{
		currentCoord = currentCoord + speed;
		
		if (currentCoord > end)
		{
			currentCoord = end;
			speed = 0f;
		}
		else if (currentCoord < start)
		{
			currentCoord = start;
			speed = 0f;
		}
		else
		{
			// While held, a speed of 0.1 drops to 0.075 on the next frame; once released it drops
			// to 0.09, so a released drag coasts longer.
			speed = speed * (isHeld ? 0.75f : 0.9f);
			
			if (Mathf.Abs(speed) < speedSleepTreshold)
			{
				speed = 0f;
				enabled = isHeld;
			}
		}
		
		ApplyMove();
	}
	
	public virtual void MoveToStart()
	{
		currentCoord = start;
		speed = 0f;
		ApplyMove();
		enabled = false;
	}
	
	public virtual void MoveToEnd()
	{
		currentCoord = end;
		speed = 0f;
		ApplyMove();
		enabled = false;
	}
}
