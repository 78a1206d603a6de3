/*
 * A number label that either jumps to a value or counts toward it over about one second. It groups
 * thousands with spaces. The component is enabled only while a count runs, so Update executes only
 * during animation.
 */
using System.Globalization;
using UnityEngine;

public class PlayerInfoBarItem : MonoBehaviour {
    public TextMesh display;

    private int val;
    private int prevVal;
    private int nextVal;
    private float speed = 1f;
    private float animProgress;
    private bool isBeingAnimated;
    private NumberFormatInfo numberFormatter;

    void Awake() {
        enabled = isBeingAnimated;
        // The format is a clone of the invariant culture with a space separator, so 1234567 shows
        // as "1 234 567".
        numberFormatter = NumberFormatInfo.InvariantInfo.Clone() as NumberFormatInfo;
        numberFormatter.NumberGroupSeparator = " ";
    }

    public void SetImmediate(int newVal) {
        enabled = false;

        val = newVal;

        Refresh();
    }

    public void SetAnimated(int newVal) {
        // This is skipped only when both the shown value and the target already equal newVal.
        // Otherwise the count restarts from the value currently shown.
        if(val != newVal || nextVal != newVal) {
            animProgress = 0;
            nextVal = newVal;
            prevVal = val;
            enabled = true;
        }
    }

    void Update() {
        if(animProgress < 1f) {
            animProgress += Time.deltaTime * speed;
            // Lerp clamps and the cast truncates, so counting from 0 to 100 at progress 0.505
            // shows 50.
            val = (int)Mathf.Lerp(prevVal, nextVal, animProgress);
            Refresh();
        }
        else {
            val = nextVal;
            Refresh();
            enabled = false;
        }
    }

    public void StopAnimation() {
        // This only acts during an animation, and it jumps straight to the target.
        if(enabled) {
            val = nextVal;
            enabled = false;
            Refresh();
        }
    }

    void Refresh() {
        display.text = val.ToString("n0", numberFormatter);
    }
}
