/*
 * A lock overlay that counts down remaining seconds as text once a second, spawned from a prefab
 * under a parent transform.
 */
using UnityEngine;

public class TimeLockOverlay : LockOverlay
{
    const string prefabPath = "TimeLockOverlay";

    public TextMesh label;
    public TextMesh display;

    int secondsToGo;

    public static TimeLockOverlay Create(Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<TimeLockOverlay>(prefabPath, parent, position);
    }

    public static TimeLockOverlay Create(string specificPrefabPath, Transform parent, Vector3 position = default(Vector3))
    {
        return CreationHelper.SpawnLocal<TimeLockOverlay>(specificPrefabPath, parent, position);
    }

    public void Countdown(int seconds)
    {
        gameObject.SetActive(true);
        // The immediate Refresh shows this value and then decrements it. Countdown(10) shows 11 at
        // once, 10 a second later, and stays at 0 once it is reached.
        secondsToGo = seconds + 1;
        Refresh();

        // Cancels any pending invoke on this component, so a new countdown does not run alongside
        // an earlier one.
        if (IsInvoking()) CancelInvoke();
        this.InvokeRepeating(Refresh, 1f, 1f);
    }

    void Refresh()
    {
        display.text = Helper.SecondsToTimeString(secondsToGo);

        secondsToGo--;
        if (secondsToGo < 0) secondsToGo = 0;
    }
}
