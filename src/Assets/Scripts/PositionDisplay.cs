/*
 * Shows the racer's place as an ordinal and pops the text to 1.5 times its size on every change,
 * easing back over half a second. Set starts the animation by re-enabling the component, and
 * Update turns the component off once it finishes; Init must run first because it records the base
 * scale.
 */
using UnityEngine;

public class PositionDisplay : MonoBehaviour 
{
	public TextMesh display;
    /// <summary>
    /// Starts at -1 so that the first Set with any real position updates the text.
    /// </summary>
    int currentPosition = -1;

    float time = 0.5f;
    float currentTime;
    Vector3 baseScale;
    Vector3 fromScale;

    public void Init(int positionCount)
    {
        baseScale = transform.localScale;
        fromScale = baseScale * 1.5f;
        display.text = Helper.IntToOrdinal(positionCount);
    }

    public void Set(int position)
	{
        if (currentPosition != position)
        {
            currentPosition = position;
            // Positions are zero-based, so 0 shows as the ordinal for 1.
            display.text = Helper.IntToOrdinal(currentPosition + 1);
            transform.localScale = fromScale;
            currentTime = 0;
            enabled = true;
        }
	}
	

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
    }

    void Update()
    {
        if (currentTime < time)
        {
            // easeInSine runs from 1.5 at t = 0 to 1 at t = 1; halfway it gives about 1.35, which
            // is 1.5 minus 0.5 times (1 − cos 45°).
            transform.localScale = baseScale * easeInSine(1.5f, 1f, currentTime / time);
            
            currentTime += Time.deltaTime;
        }
        else
        {
            transform.localScale = baseScale;
            enabled = false;
        }
    }

    float easeInBack (float start, float end, float value)
    {
        end -= start;
        value = value / 1;
        float s = 1.70158f;
        return end * (value) * value * ((s + 1) * value - s) + start;
    }

    float easeInCirc(float start, float end, float value){
        end -= start;
        return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
    }

    float easeInSine (float start, float end, float value)
    {
        end -= start;
        return -end * Mathf.Cos(value / 1 * (Mathf.PI / 2)) + end + start;
    }

}
