/*
 * Bar whose width scales with a value in the range 0 to 1, either set instantly or animated over
 * about one second. Animated targets above 1 wrap around, and the level sound plays each time the
 * bar passes full.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
    public Transform bar;

    private float val;
    private float prevVal;
    private float nextVal;
    private float targetVal;
    private float speed = 1f;
    private bool isWrappingAround;
    private float animProgress;
    private bool isBeingAnimated;
    private Vector3 barInitialScale;
    private float lastFrameVal;

    void Awake() {
        enabled = isBeingAnimated;
        barInitialScale = bar.localScale;
    }

    public void SetImmediate(float newVal) {
        enabled = false;
        val = newVal;
        lastFrameVal = newVal;

        Refresh();
    }

    public void SetAnimated(float newVal) {
        animProgress = 0;
        nextVal = newVal;
        prevVal = val;
        enabled = true;
    }

    void Update() {
        if(animProgress < 1f) {
            animProgress += Time.deltaTime * speed;
            // Repeat wraps the value; going from 0.8 to 1.2, the midpoint lerp is 1.0 and displays
            // as 0.0.
            val = Mathf.Repeat(Mathf.Lerp(prevVal, nextVal, animProgress), 1f);

            // A drop from the previous frame means the value wrapped, so the level sound plays.
            if(lastFrameVal > val) {
                SFXManager.Instance.PlayLevelSound();
            }

            lastFrameVal = val;
            Refresh();
        }
        else {
            StopAnimation();
        }
    }

    public void StopAnimation(bool forced = false) {
        if(enabled || forced) {
            // The bar ends on the wrapped target, so a target of 1.2 leaves it at 0.2.
            val = Mathf.Repeat(nextVal, 1f);
            lastFrameVal = val;
            enabled = false;
            Refresh();
        }
    }

    void Refresh() {
        // Only x scales, starting from the scale captured in Awake.
        bar.localScale = new Vector3(barInitialScale.x * val, barInitialScale.y, barInitialScale.z);
    }
}
