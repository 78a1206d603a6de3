/*
 * Adds game time each frame while running is set, and formats it for display. Other code reaches
 * it through the static instance, which the last Awake assigns.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
    public static Timer instance;

    public float time;
    public bool running;

    void Awake() {
        instance = this;
    }

    void Update() {
        if(running)
            time += Time.deltaTime;
    }

    public string FormattedTime {
        get {
            // Example: 75.456 s gives "1:15.45", since the hundredths are truncated, not rounded.
            return FormatSeconds((int)time) + "." + ((int)(time * 100f) % 100).ToString("00");
        }
    }

    public static string FormatSeconds(int seconds) {
        // Example: 3725 s gives "1:02:05".
        if(seconds >= 3600)
            return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}
