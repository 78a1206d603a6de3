/*
 * Its Slow button sets Time.timeScale to zero, which stops scaled time.
 */
using UnityEngine;

public class TimescaleTest : MonoBehaviour {

	void Awake() {
	
	}

	void Update () {
	
	}

    private void OnGUI() {
        if(GUI.Button(new Rect(0, 0, 100, 50), "Slow")) {
            Time.timeScale = 0;
        }
    }
}
