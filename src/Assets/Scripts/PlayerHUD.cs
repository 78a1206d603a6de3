/*
 * In-race heads-up display for one followed car. Init reads the TrackController to choose between
 * a position counter and a checkpoint counter and to decide whether laps are shown. SetTarget runs
 * Init on first use, then binds the speed, nitro and hitpoint displays to the car. Each frame,
 * Update pushes the timer text and that car's position and lap from the track into the displays,
 * while the remaining methods take reports of gold, wrong way, resets and eliminations.
 */
using UnityEngine;

public class PlayerHUD : MonoBehaviour
{
    public static PlayerHUD instance;
    bool initialized;
    public LapDisplay lapDisplay;
    
    public PositionDisplay positionDisplay;
    public TimeDisplay timeDisplay;
	public NitroDisplay nitroDisplay;
	public SpeedDisplay speedDisplay;
    public CollectedGoldDisplay collectedGoldDisplay;
    public HitpointDisplay hitpointDisplay;
    public CheckpointDisplay checkpointDisplay;
    public EliminationCountdownDisplay eliminationCountdownDisplay;
    public CheckpointCountdownDisplay checkpointCountdownDisplay;
    public WrongWayDisplay wrongWayDisplay;
    public RaceProgressBar raceProgressBar;
    
    /// <summary>
    /// Id of the followed car; the track is queried with it for position and lap every frame.
    /// </summary>
    int targetID;
    
    Timer timer;
    TrackController track;

    bool minimapEnabled;
    public GameObject minimap;
        
    bool shouldShowPosition;
    
    public GameObject resetButton;
    
    bool resettableByWatcher;
    bool resettableByTrack;

    public void Init()
    {
        instance = this;
        timer = Timer.instance;
        track = TrackController.instance;

        lapDisplay.Init(track.lapCount);

        if (!track.ShouldShowLaps())
        {
            lapDisplay.Hide();
        }

        // Checkpoint races show a checkpoint counter in place of the race position, and Update
        // then skips position queries.
        shouldShowPosition = !track.IsCheckpointRace();

        if (!shouldShowPosition)
        {
            checkpointDisplay.Init(track.GetTotalCheckpoints());

            checkpointDisplay.Toggle(true);
            positionDisplay.Toggle(false);
        }
        else
        {
            positionDisplay.Init(track.racerCount);

            positionDisplay.Toggle(true);
            checkpointDisplay.Toggle(false);
        }
        
        minimapEnabled = false;

        if (minimapEnabled)
        {
            MinimapCam.Create();
        }
        else
        {
            minimap.SetActive(false);
        }
        
        eliminationCountdownDisplay.Init();
        
        // Marks setup as done so that SetTarget does not run Init a second time.
        initialized = true;
    }
    
    /// <summary>
    /// Can be called before Init, in which case the first call performs it; the speed and nitro
    /// displays are bound to the car's Drivetrain and Nitro components.
    /// </summary>
    public void SetTarget(Car target)
    {
        if (!initialized)
        {
            Init();
        }
        
        targetID = target.id;
        
        speedDisplay.SetTarget(target.GetComponent<Drivetrain>());
        nitroDisplay.SetTarget(target.GetComponent<Nitro>());
        hitpointDisplay.SetTarget(target);
        
        collectedGoldDisplay.Refresh();
    }
    
    void Update()
    {
    	timeDisplay.SetTime(timer.FormattedTime);
		nitroDisplay.Refresh();
		speedDisplay.Refresh();
        hitpointDisplay.Refresh();
        
        if (shouldShowPosition)
        {
            positionDisplay.Set(track.GetRacerPosition(targetID));
        }
        
        // Position is queried only when it is shown, but the lap display is set every frame even
        // when hidden.
        lapDisplay.Set(track.GetRacerDisplayLap(targetID), false);
    }

    public void CollectedGold(int gold)
    {
        collectedGoldDisplay.AddCollected(gold);
    }
    
    public void BestLapAchieved(float time)
    {
    }
    
    public void ShowWrongWay()
    {
        wrongWayDisplay.Toggle(true);
    }
    
    public void HideWrongWay()
    {
        wrongWayDisplay.Toggle(false);
    }
    
    /// <summary>
    /// Two sources share one button: Track sets its own flag, every other id sets the watcher flag,
    /// and the button stays visible while either flag is on. For example, Track on and watcher off
    /// keeps it shown until Track also turns it off.
    /// </summary>
    public void ToggleResetButton(bool enable, ResetSourceID id)
    {
        if (id == ResetSourceID.Track) {
            resettableByTrack = enable;
        }
        else {
            resettableByWatcher = enable;
        }
        
        resetButton.SetActive(resettableByTrack || resettableByWatcher);
    }
    
    void ResetAction()
    {
        GameController.instance.ResetCar(0);
    }

    public void Toggle(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void RacerEliminated(int racerID)
    {
        raceProgressBar.RemoveRacer(racerID);
    }
}
