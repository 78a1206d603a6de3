/*
 * Spins each transform about z by its matching speed in degrees per second; speeds needs at least
 * as many entries as spinners.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour {
	public Transform[] spinners;

	public float[] speeds;

	void Update() {
		for(int i = 0; i < spinners.Length; i++) {
			spinners[i].Rotate(0, 0, Time.deltaTime * speeds[i]);
		}
	}
}
