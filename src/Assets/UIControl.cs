/*
 * Switches the race screen between its states: countdown, driving HUD, pause window and
 * race-finished overlay. Init prepares the countdown and LateInit prepares the HUD. Escape toggles
 * pause based on GameController's paused flag, and it is ignored once the race has finished or the
 * player has left for the menu.
 */
using UnityEngine;

public class UIControl : MonoBehaviour
{
    public RaceStartCountdown countdown;
    public ControlButtons controlButtons;
    public PlayerHUD gameStatus;
    
    public RaceFinishedOverlay raceFinishedOverlay;
    
    public GameObject menuButton;
    public GameObject pauseWindow;
    
    bool raceFinished;
    bool inputEnabled = true;

    public void Init()
    {
        countdown.Init();
    }
    
    public void LateInit()
    {
        gameStatus.Init();
    }

    public void StartCountdown(int seconds)
    {
        countdown.Play(seconds);
    }

    public void SetRaceFinishedText(string text)
    {
        raceFinishedOverlay.SetText(text);
    }

    public void SetForRaceFinished()
    {
        menuButton.SetActive(false);
        controlButtons.Toggle(false);
        gameStatus.Toggle(false);
        raceFinishedOverlay.Show(true);
        pauseWindow.SetActive(false);
        
        // Stops later escape presses from opening the pause window over the finished-race overlay.
        raceFinished = true;
    }
    
    /// <summary>
    /// The pause window is always the opposite of the HUD, control buttons and menu button, so
    /// pausing hides the driving controls and resuming brings them back.
    /// </summary>
    void TogglePauseWindow(bool enable)
    {
        pauseWindow.SetActive(enable);
        gameStatus.Toggle(!enable);
        controlButtons.Toggle(!enable);
        menuButton.SetActive(!enable);
    }
    
    public void ToggleButtonsAndHUD(bool enable)
    {
        controlButtons.gameObject.SetActive(enable);
        gameStatus.gameObject.SetActive(enable);
    }
    
    public void EscapeAction()
    {
        if (inputEnabled && !raceFinished) {
            if (GameController.instance.isPaused) {
                ResumeAction();
            }
            else {
                PauseAction();
            }
        }
    }

    void PauseAction()
    {
        if (inputEnabled) {
            TogglePauseWindow(true);
            GameController.instance.Pause();
        }
    }

    void ResumeAction()
    {
        if (inputEnabled) {
            TogglePauseWindow(false);
            GameController.instance.Resume();
        }
    }

    void MenuAction()
    {
        // Input stays off for the rest of this object's life, so escape and pause cannot act while
        // the game returns to the menu.
        inputEnabled = false;
        GameController.instance.GoBackToMenu();
        pauseWindow.SetActive(false);
        raceFinishedOverlay.Show(false);
    }
}
