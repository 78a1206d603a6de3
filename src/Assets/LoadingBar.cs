/*
 * Draws loading progress by shrinking the bar's transform along x and cropping its texture to
 * match; Init must run before SetProgress.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {
	public Transform tf;

	Material barMaterial;
	Vector2 currentTextureScale;
	Vector3 initialScale;

	public void Init() {
		barMaterial = tf.renderer.material;
		currentTextureScale = barMaterial.mainTextureScale;
		
		initialScale = tf.localScale;
	}

	public void SetProgress(float progress) {
		progress = Mathf.Clamp01(progress);

		// Width and texture x-scale change together, so at 0.5 the bar is half as wide and shows
		// half the texture instead of squashing it.
		tf.localScale = new Vector3(initialScale.x * progress, initialScale.y, initialScale.z);
		currentTextureScale.x = progress;
		barMaterial.mainTextureScale = currentTextureScale;
	}
}
