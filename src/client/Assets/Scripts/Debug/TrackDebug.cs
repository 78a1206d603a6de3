/*
 * Debug buttons in a centred 100-pixel column, 50 pixels per row, that toggle the background and
 * graphics objects and change the fog settings.
 */
using UnityEngine;

public class TrackDebug : MonoBehaviour {
    public GameObject background;
    public GameObject gfx;

    private void OnGUI() {
        if(GUI.Button(new Rect(Screen.width/2 - 50, 0, 100, 50), "Toggle BG")) {
            background.SetActive(!background.activeSelf);
        }

        // The label shows the current fog state before the click.
        if(GUI.Button(new Rect(Screen.width/2 - 50, 50, 100, 50), "Toggle fog\n" + RenderSettings.fog.ToYesNoString())) {
            RenderSettings.fog = !RenderSettings.fog;
        }

        if(GUI.Button(new Rect(Screen.width/2 - 50, 100, 100, 50), "Cycle fog\n" + RenderSettings.fogMode)) {
            // Cycles Linear → Exponential → ExponentialSquared → Linear; any other mode also goes
            // to Linear.
            if(RenderSettings.fogMode == FogMode.Linear) {
                RenderSettings.fogMode = FogMode.Exponential;
            } else if(RenderSettings.fogMode == FogMode.Exponential) {
                RenderSettings.fogMode = FogMode.ExponentialSquared;
            } else {
                RenderSettings.fogMode = FogMode.Linear;
            }
        }

        if(GUI.Button(new Rect(Screen.width/2 - 50, 150, 100, 50), "Toggle GFX")) {
            gfx.SetActive(!gfx.activeSelf);
        }
    }
}
