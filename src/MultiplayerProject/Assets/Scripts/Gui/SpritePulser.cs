/*
 * Pulses a sprite's color between from and to while the component is enabled. Stop disables it and
 * resets the color to from.
 */
using UnityEngine;

public class SpritePulser : MonoBehaviour {
	public SpriteRenderer spriteRenderer;
	public Color from;
	public Color to;
	public float speed;

	public void Play() {
		enabled = true;
	}

	void Update() {
		// Sin is mapped into 0 to 1, so the color makes one full cycle every 2π divided by speed
		// seconds.
		spriteRenderer.color = Color.Lerp(from, to, ((Mathf.Sin(Time.time * speed)) + 1) / 2);
	}

	public void Stop() {
		enabled = false;
		spriteRenderer.color = from;
	}
}
