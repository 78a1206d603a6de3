/*
 * Requests a 60 frames-per-second target when this object awakes.
 */
using UnityEngine;

public class FramerateSetter : MonoBehaviour {
    void Awake() {
        Application.targetFrameRate = 60;
    }
}
