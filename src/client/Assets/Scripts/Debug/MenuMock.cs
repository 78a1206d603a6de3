/*
 * Debug main menu that sets up a race and shows the last race's results. Awake and Start run the
 * Global setup in two steps. Each track button builds a debug race with the chosen player count
 * before loading its scene. The player count is edited in a text field, and results are drawn once
 * the current race is finished.
 */
using UnityEngine;

public class MenuMock : MonoBehaviour {
	private float buttonWidth;
	private float buttonHeight;

    private int players = 2;
    private string playersString = "2";

    void Awake() {
        Global.Init();
		// Button sizes are taken from the screen size once, so later resolution changes do not
		// resize them.
		buttonWidth = Screen.width/10f;
		buttonHeight = Screen.height/7f;
	}

    void Start() {
        Global.LateInit();
    }

	void OnGUI() {
		if(GUI.Button(new Rect(0, 0, buttonWidth, buttonHeight), "Track1")) {
            CreateRaceData();
			Application.LoadLevel("Track1");
		}
		
		if(GUI.Button(new Rect(0, buttonHeight, buttonWidth, buttonHeight), "Track2")) {
            CreateRaceData();
			Application.LoadLevel("Track2");
		}
		
		if(GUI.Button(new Rect(0, buttonHeight*2, buttonWidth, buttonHeight), "Track3")) {
            CreateRaceData();
			Application.LoadLevel("Track3");
		}

        if(GUI.Button(new Rect(0, Screen.height-buttonHeight, buttonWidth, buttonHeight), "TrackTest")) {
            CreateRaceData();
            Application.LoadLevel("TrackTest");
        }

        // Clearing the field leaves players unchanged. A number is clamped to 1–6 and written
        // back, so typing "9" shows "6". Text that does not parse leaves playersString unchanged,
        // so the field returns to the last valid value.
        string input = GUI.TextField(new Rect(buttonWidth, 0, buttonWidth, buttonHeight), playersString);
        int playersNum = -1;

        if(string.IsNullOrEmpty(input)) {
            playersString = string.Empty;
        } else if(int.TryParse(input, out playersNum)) {
            players = Mathf.Clamp(playersNum, 1, 6);
            playersString = players.ToString();
        }

        if(RaceData.IsCurrentFinished()) {
            RaceData currentRace = RaceData.current;

            float y = 0;
            // One box per result, stacked down from the top of the centre column; each box shows
            // the racer's name looked up by racerID, the time and the cancelled flag.
            for(int i = 0; i < currentRace.racerResults.Length; i++) {
                RaceResult rr = currentRace.racerResults[i];

                GUI.Box(new Rect(Screen.width/2, y, buttonWidth, buttonHeight), currentRace.racers[rr.racerID].name + "\n" + rr.time + "\n" + rr.cancelled.ToYesNoString());
                y += buttonHeight;
            }
        }
	}

    private void CreateRaceData() {
        RaceData.SetDebugRace(players);
    }
}
