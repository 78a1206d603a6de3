/*
 * Shows the selected car in the menu. A camera viewport slides in or out with a fading overlay,
 * and a showcase mode moves the camera closer so the player can spin the car. Show and Hide start
 * a half-second transition that Update advances through DoCameraFade; the hide ends by
 * deactivating the object. ToggleShowcaseMode tweens the camera between two anchor points. Rotate,
 * fed by touch drags, adds spin speed, which DoRotation damps each frame. Leaving showcase mode
 * eases the car back to zero yaw.
 */
using UnityEngine;

public class MenuCarShowcase : MonoBehaviour
{
	public MenuCar car1;
	public MenuCar car2;
	public MenuCar car3;
	public MenuCar car4;
	public MenuCar car5;
	
	private MenuCar currentCar;
	
	public Transform rotator;
	
	private float currentAngle;
	private Vector3 currentRotation;
	
	public GameObject overlay;
	public Material overlayMaterial;
	/// <summary>
	/// Runs from 0 to 1 while showing and from there back to 0 while hiding. It sets both the
	/// overlay colour and the viewport x offset.
	/// </summary>
	private float overlayProgress;
	private State currentState;
	
	public Camera cam;
	private Rect camRect;
	private Animator camAnim;
	
	private Color overlayColorFrom = Color.black;
	
	private Color overlayColorTo = new Color(0, 0, 0, 0);
	
	private float rotationSpeed;
	
	private bool isRotating;
	
	public GameObject cameraAnchor;
	
	public Transform normalModePoint;
	public Transform showcaseModePoint;
	private bool isShowcaseMode;
	
	private bool isNewCarMode;
	
	private void Awake()
	{
		Init();
	}
	
	private bool initialized = false;
	
	private void Init()
	{
		if(!initialized)
		{
			// The scale moves 30% of the way from the aspect ratio toward 1, giving 0.7·ratio +
			// 0.3. The ratio is the screen aspect over the target aspect; at 1.2 the scale is
			// 1.14. It applies once to each direct child.
			float adjustAmount = Mathf.Lerp(Device.ScreenAspectRaw / (Device.TargetScreenWidthHalf / Device.TargetScreenHeightHalf), 1.0f, 0.3f);
			
			foreach(Transform carTransform in transform)
			{
				carTransform.localScale *= adjustAmount;
			}
		
			this.currentRotation = rotator.localEulerAngles;
		
			// The starting viewport rect is kept so the fade changes only its x.
			this.camRect = cam.rect;
			this.camAnim = cam.GetComponent<Animator>();
		
			initialized = true;
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		
		this.currentState = State.Showing;
		this.overlayMaterial.color = this.overlayColorFrom;
		this.overlay.SetActive(true);
		// The slide-in starts with the viewport one full width to the left, under an opaque black
		// overlay.
		this.overlayProgress = 0;
	}
	
	private void ShowFinished()
	{
		this.currentState = State.Idle;
		this.overlay.SetActive(false);
	}
	
	public void ShowCar(CarModel model)
	{
		// Car1 is the fallback for any model not listed.
		MenuCar toShow = car1;
		switch(model)
		{
			case CarModel.Car1:
				toShow = car1;
				break;
			case CarModel.Car2:
				toShow = car2;
				break;
			case CarModel.Car3:
				toShow = car3;
				break;
			case CarModel.Car4:
				toShow = car4;
				break;
			case CarModel.Car5:
				toShow = car5;
				break;
		}
		
		if(currentCar)
		{
			 currentCar.Hide();
		}
		
		currentCar = toShow;
		currentCar.Show();
	}
	
	public void SetColor(Color color)
	{
		// Requires ShowCar to have run, since currentCar starts out unset.
		currentCar.SetColor(color);
	}
	
	public void Hide()
	{
		this.currentState = State.Hiding;
		// Hiding starts from whatever overlayProgress currently holds, so a hide during a show
		// reverses from that point.
		this.overlayMaterial.color = this.overlayColorTo;
		this.overlay.SetActive(true);
	}
	
	private void HideFinished()
	{
		this.currentState = State.Idle;
		gameObject.SetActive(false);
	}
	
	public void ToggleShowcaseMode(bool enable, float time, bool newCarSpin = false)
	{
		// Clears camera tweens in flight before starting new ones. Init is repeated here because
		// this can run before Awake.
		iTween.Stop(cam.gameObject);
		Init();
		
		PlayerInfoBar.instance.ToggleShopButton(!enable);
		if(enable)
		{
			iTween.MoveTo(cam.gameObject,
				iTween.Hash("position", showcaseModePoint.localPosition,
					"time", time,
					"easetype", iTween.EaseType.linear,
					"islocal", true));
			
			this.isNewCarMode = newCarSpin;
			
			this.isShowcaseMode = true;
			// Showcase mode starts with no spin.
			this.rotationSpeed = 0;
			
			if(newCarSpin)
			{
				// For the new-car spin, the camera animator is restarted from its Reset trigger
				// instead of tweening the anchor.
				camAnim.enabled = true;
				camAnim.SetTrigger("Reset");
				camAnim.speed = 1;
			}
			else
			{
				camAnim.speed = 0;
				camAnim.enabled = false;
				
			
				iTween.RotateTo(cameraAnchor,
					iTween.Hash("y", 300,
						"time", time,
						"easetype", iTween.EaseType.linear,
						"islocal", true));
			}
		}
		else
		{
			iTween.MoveTo(cam.gameObject,
				iTween.Hash("position", normalModePoint.localPosition,
					"time", time,
					"easetype", iTween.EaseType.linear,
					"islocal", true));
			
			// Leaving showcase mode restores a fixed camera rotation and an anchor yaw of 245. The
			// animator is turned off so it cannot override them.
			iTween.RotateTo(cam.gameObject,
				iTween.Hash("rotation", new Vector3(5.6f, 314, 358),
					"time", time,
					"easetype", iTween.EaseType.linear,
					"islocal", true));
			
			iTween.RotateTo(cameraAnchor,
				iTween.Hash("y", 245,
					"time", time,
					"easetype", iTween.EaseType.linear,
					"islocal", true));
			
			isShowcaseMode = false;
			
			camAnim.enabled = false;
		}
	}
	
	public void StartRotating()
	{
		isRotating = true;
	}
	
	public void Rotate(Vector2 delta)
	{
		// delta.x is a fraction of screen width, and dragging right gives negative speed. A drag
		// of 0.1 widths adds -200 degrees per second.
		rotationSpeed -= delta.x * 2000.0f;
	}
	
	public void StopRotating()
	{
		this.isRotating = false;
	}
	
	public void StopNewCarMode()
	{
		this.isNewCarMode = false;
	}
	
	private void Update()
	{
		DoRotation();
		DoCameraFade();
	}
	
	private void DoRotation()
	{
		if(isNewCarMode)
		{
			// In new-car mode the speed is reset every frame, so the car turns at a steady 7
			// degrees per second.
			rotationSpeed = 7;
		}
		
		if(isShowcaseMode)
		{
			if(Mathf.Abs(rotationSpeed) > 0.1f)
			{
				this.currentRotation.y += rotationSpeed * Time.deltaTime;
				this.rotator.localEulerAngles = currentRotation;
			
				// Damping is applied per frame: 0.7 while a finger is down, 0.95 after release. A
				// released speed of 100 is 95 after one frame. Spin stops once the speed drops to
				// 0.1 or below.
				this.rotationSpeed *= isRotating ? 0.7f : 0.95f;
			}
		}
		else
		{
			if(!Mathf.Approximately(currentRotation.y, 0.0f))
			{
				// Outside showcase mode the yaw moves a fraction 3·deltaTime of the way back to 0
				// each frame.
				this.currentRotation.y = Mathf.LerpAngle(this.currentRotation.y, 0, Time.deltaTime * 3);
				this.rotator.localEulerAngles = currentRotation;
			}
		}
	}
	
	private void DoCameraFade()
{
		if(currentState != State.Idle)
		{
			if(currentState == State.Showing)
			{
				// Progress changes by 2 per second, so each transition takes half a second.
				overlayProgress += Time.deltaTime * 2;
				if(overlayProgress > 1)
				{
					overlayProgress = 1;
					ShowFinished();
				}
				
				// The viewport eases in from x = -1 to 0. At progress 0.5, x is -1 + sin(π/4) ≈
				// -0.29.
				camRect.x = easeOutSine(-1, 0, this.overlayProgress);
			}
			else
			{
				overlayProgress -= Time.deltaTime * 2;
				if(overlayProgress < 0)
				{
					overlayProgress = 0;
					HideFinished();
				}
				
				// The viewport eases out from x = 0 to 1. At progress 0.5, x is 1 − cos(π/4) ≈
				// 0.29.
				camRect.x = easeInSine(0, 1, 1 - this.overlayProgress);
			}
			
			// The overlay fades from black to transparent as the car appears, and back to black
			// while hiding.
			overlayMaterial.color = Color.Lerp(overlayColorFrom, overlayColorTo, overlayProgress);
			cam.rect = camRect;
		}
	}
	
	private float easeOutSine(float start, float end, float value)
	{
		end -= start;
		return (end * Mathf.Sin(value / 1 * (Mathf.PI * 0.5f)) + start);
	}
	
	private float easeInSine(float start, float end, float value)
	{
		end -= start;
		return (-end * Mathf.Cos(value/1 * (Mathf.PI * 0.5f)) + end + start);
	}
	
	private enum State
	{
		Idle, Showing, Hiding
	}
}
