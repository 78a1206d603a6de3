/*
 * Animates a "new car" label reveal: a flare sweeps from minX to maxX over `time` seconds, and the
 * label material's _CutoffX follows it. Init must run once before anything else, because it caches
 * the material that Reset, Play and Update write to. Play starts the sweep by re-enabling the
 * component, and Update turns it off again at the end. Toggle cancels a pending PlayDelayed and
 * rewinds the sweep.
 */
using UnityEngine;

public class CarDetailsNewCarLabel : MonoBehaviour
{
	public Transform flare;
	public TextMesh label;

	public float minX;
	public float maxX;

	private Material mat;
	public float time;
	private float currentTime;

	private bool initialized = false;
	private Vector3 initialScale;
	
	public void Init() 
	{
		if(!initialized)
		{
			// The material is cached before Reset, which already writes _CutoffX to it.
			this.mat = label.renderer.material;
			this.Reset();
			// The component stays disabled, so Update does no work until Play turns it on.
			this.enabled = false;
			
			this.initialized = true;
			
			this.initialScale = this.flare.localScale;
		}
	}
	
	public void PlayDelayed(float delayTime)
	{
		this.Invoke(this.Play, delayTime);
	}
	
	public void Play()
	{
		this.flare.SetPositionX(this.minX);
		this.flare.gameObject.SetActive(true);
		this.mat.SetFloat("_CutoffX", this.minX);
		this.enabled = true;
	}

	void Update () 
	{
		// At the end of the sweep the time is clamped, so this last frame draws progress 1: a
		// zero-size flare at maxX.
		if(currentTime > time)
		{
			this.currentTime = time;
			this.enabled = false;
			this.flare.gameObject.SetActive(false);
		}

		float progress = currentTime / time;
		
		// The flare grows over the first 10% and shrinks over the last 10%. With time 2 and
		// currentTime 0.1, progress is 0.05 and the scale is half of initialScale. Between those
		// points the scale jitters from 0.8 to 1.2.
		if(progress < 0.1)
		{
			flare.localScale = initialScale * progress * 10;
		}
		else if(progress < 0.9f)
		{
			flare.localScale = initialScale * Random.Range(0.8f, 1.2f);
		}
		else
		{
			flare.localScale = initialScale * (1.0f - progress) * 10;
		}
		
		// Linear position along the sweep; with minX -1, maxX 1 and progress 0.5, newX is 0.
		float newX = minX + progress * (maxX - minX);
		this.mat.SetFloat("_CutoffX", newX);
		this.flare.SetPositionX(newX);

		currentTime += Time.deltaTime;
	}

	public void Reset()
	{
		this.currentTime = 0;
		this.flare.gameObject.SetActive(false);
		this.mat.SetFloat("_CutoffX", this.minX);
	}

	public void Toggle(bool enable)
	{
		this.gameObject.SetActive(enable);
		// Drops any Play still pending from PlayDelayed.
		this.CancelInvoke();
		if(enable)
		{
			this.Reset();
		}
	}
	
	public bool IsActive()
	{
		return this.gameObject.activeSelf;
	}
}
