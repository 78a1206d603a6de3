/*
 * Runs one race from loading to results. Start spawns the cars, with the player at index 0 and AI
 * after, then waits for the race loader. When loading ends it shows the HUD and starts the
 * countdown, which calls StartRace. Each frame the rules of the race type move racers out of
 * Racing, recording the time and ranking them on the track. The race ends once the player leaves
 * Racing, and EndRace stops the cars, writes each racer's result and sets the finish text.
 */
using UnityEngine;
using EventExtensions;

public class GameController : MonoBehaviour, IEscapeBackable {
    /// <summary>
    /// The state a racer holds at the end decides which result EndRace writes for it.
    /// </summary>
    private enum RacerState { Racing, Finished, Destroyed, Eliminated }

    private const int countdownSeconds = 3;
    /// <summary>
    /// Seconds between eliminations in Elimination races.
    /// </summary>
    private const float eliminationInterval = 15f;

    public static GameController instance;
    public static event EventDelegate RaceStartedEvent;

    public UIControl uiControl;

    public bool raceStarted;
    public bool isPaused;

    private bool raceFinished;
    private RaceData race;
    private TrackController track;
    private Timer timer;
    private Car[] cars;
    private RacerState[] states;
    private float[] stateTimes;
    private int playerStartHitpoints;
    private float countdown;
    private int checkpointsPassed;

    void Awake() {
        // Set in Awake so cars and the countdown can reach GameController.instance later.
        instance = this;
        timer = gameObject.AddComponent<Timer>();
        // The buttons and HUD stay hidden until loading finishes.
        uiControl.ToggleButtonsAndHUD(false);
    }

    void Start() {
        race = RaceData.current;
        track = TrackController.instance;
        SpawnCars();
        uiControl.Init();

        // With no loader, or one that is already done, set-up runs at once; otherwise it waits for
        // the loader's event.
        if(RaceLoader.instance != null && !RaceLoader.instance.isLoaded) {
            RaceLoader.LoadingFinishedEvent += LoadingFinished;
        } else {
            LoadingFinished();
        }
    }

    private void SpawnCars() {
        cars = new Car[race.RacerCount];
        states = new RacerState[cars.Length];
        stateTimes = new float[cars.Length];

        for(int i = 0; i < cars.Length; i++) {
            CarParams carParams = race.GetParamsForRacer(i);
            cars[i] = CreationHelper.Spawn<Car>(carParams.prefabName);
            // Only index 0 gets no AICar, which makes it the player's car in Car.Update.
            if(i > 0)
                cars[i].gameObject.AddComponent<AICar>();
            cars[i].Init(i, carParams, uiControl.controlButtons);
        }

        // Kept so EndRace can tell whether the player took any damage.
        playerStartHitpoints = cars[0].hitpoints;
    }

    private void LoadingFinished() {
        // Unsubscribing here means this set-up runs once, even if the event fires again.
        RaceLoader.LoadingFinishedEvent -= LoadingFinished;
        if(RaceLoader.instance != null)
            RaceLoader.instance.Hide();

        uiControl.LateInit();
        uiControl.gameStatus.SetTarget(cars[0]);
        uiControl.ToggleButtonsAndHUD(true);
        // Escape reaches this controller only after loading, and it passes the press to the UI.
        EscapeButtonHandler.Register(this);
        uiControl.StartCountdown(countdownSeconds);
    }

    public void StartRace() {
        raceStarted = true;
        timer.running = true;
        // Releases every car's drivetrain; EndRace stops them again.
        foreach(Car car in cars)
            car.GetComponent<Drivetrain>().forcedStop = false;

        // Checkpoint races start the player's checkpoint timeout. Every other type starts the 15
        // second timer, which only Elimination races read.
        countdown = race.raceType == RaceType.Checkpoints ? race.map.checkpointTimeout : eliminationInterval;
        RaceStartedEvent.Fire();
    }

    void Update() {
        if(!raceStarted || raceFinished)
            return;

        if(race.raceType == RaceType.Checkpoints) {
            UpdateCheckpoints();
        } else if(race.raceType == RaceType.Elimination) {
            UpdateElimination();
        } else {
            // Every other race type, including Destruction and Duel, finishes a racer when its lap
            // reaches the track's lap count, such as lap 3 of 3.
            for(int i = 0; i < cars.Length; i++) {
                if(states[i] == RacerState.Racing && track.GetLap(i) >= track.lapCount)
                    SetState(i, RacerState.Finished);
            }
        }

        // The race ends for everyone as soon as the player is no longer racing.
        if(states[0] != RacerState.Racing)
            EndRace();
    }

    private void UpdateCheckpoints() {
        int passed = track.GetPassedCheckpoints(0);
        // Passing a new checkpoint resets the timer to the full timeout.
        if(passed > checkpointsPassed) {
            checkpointsPassed = passed;
            countdown = race.map.checkpointTimeout;
            uiControl.gameStatus.checkpointDisplay.Set(passed);
        }

        countdown -= Time.deltaTime;
        uiControl.gameStatus.checkpointCountdownDisplay.Set(countdown);

        // Running out of time and clearing every checkpoint both count as Finished; the result is
        // the number of checkpoints passed.
        if(countdown <= 0 || passed >= track.GetTotalCheckpoints())
            SetState(0, RacerState.Finished);
    }

    private void UpdateElimination() {
        countdown -= Time.deltaTime;
        if(countdown <= 0) {
            // The timer restarts before a racer is picked, so exactly one racer drops each
            // interval.
            countdown = eliminationInterval;
            // Starts from the player and keeps the racing AI with the highest position number,
            // which is furthest back. Positions 0, 2, 1 drop racer 1. If the player is last, no AI
            // beats it and the player is eliminated.
            int last = 0;
            for(int i = 1; i < cars.Length; i++) {
                if(states[i] == RacerState.Racing && track.GetRacerPosition(i) > track.GetRacerPosition(last))
                    last = i;
            }
            DropOut(last, RacerState.Eliminated);
        }

        uiControl.gameStatus.eliminationCountdownDisplay.Set(countdown);

        // The player wins an Elimination race by being the only one still racing.
        if(states[0] == RacerState.Racing && Count(RacerState.Racing) == 1)
            SetState(0, RacerState.Finished);
    }

    public void CarDestroyed(int id) {
        // Destruction counts only in Destruction and Duel races, and only once per racer while the
        // race runs. In other types a car at zero hitpoints stays in the Racing state.
        if(!raceFinished && states[id] == RacerState.Racing && (race.raceType == RaceType.Destruction || race.raceType == RaceType.Duel)) {
            DropOut(id, RacerState.Destroyed);

            // The player finishes once every AI is destroyed. A destroyed player has already ended
            // the race by leaving Racing.
            if(id > 0 && Count(RacerState.Destroyed) == cars.Length - 1)
                SetState(0, RacerState.Finished);
        }
    }

    private void DropOut(int id, RacerState state) {
        SetState(id, state);
        // Dropped cars are deactivated, and the HUD is told which racer left.
        cars[id].gameObject.SetActive(false);
        uiControl.gameStatus.RacerEliminated(id);
    }

    private void SetState(int id, RacerState state) {
        states[id] = state;
        // The timer value at this change becomes that racer's result time in EndRace.
        stateTimes[id] = timer.time;
        track.Rank(id, state == RacerState.Finished);
    }

    private int Count(RacerState state) {
        int count = 0;
        foreach(RacerState s in states) {
            if(s == state)
                count++;
        }
        return count;
    }

    private void EndRace() {
        raceFinished = true;
        timer.running = false;

        for(int i = 0; i < cars.Length; i++) {
            cars[i].GetComponent<Drivetrain>().forcedStop = true;
            int position = track.GetRacerPosition(i);

            // Checkpoint races record the player's checkpoint count for every racer. Otherwise
            // destroyed and finished racers keep the time of their change, and racers still going
            // in an Elimination race get the current time. Everyone else, including eliminated
            // racers, is recorded as cancelled.
            if(race.raceType == RaceType.Checkpoints)
                race.SetResult(i, position, checkpointsPassed);
            else if(states[i] == RacerState.Destroyed)
                race.SetDestroyed(i, position, stateTimes[i]);
            else if(states[i] == RacerState.Finished)
                race.SetResult(i, position, stateTimes[i]);
            else if(states[i] == RacerState.Racing && race.raceType == RaceType.Elimination)
                race.SetResult(i, position, timer.time);
            else
                race.SetCancelled(i, position);
        }

        race.SetRemainingPlayerHitPoints(cars[0].hitpoints);
        race.SetPlayerReceivedDamage(cars[0].hitpoints < playerStartHitpoints);
        race.SetFinished();

        // The finish text is the checkpoint count, a place such as 2nd place for a finish (the
        // position is zero-based, hence the +1), or the state name, such as Destroyed or
        // Eliminated.
        if(race.raceType == RaceType.Checkpoints)
            uiControl.SetRaceFinishedText(checkpointsPassed + " checkpoints");
        else if(states[0] == RacerState.Finished)
            uiControl.SetRaceFinishedText(Helper.IntToOrdinal(track.GetRacerPosition(0) + 1) + " place");
        else
            uiControl.SetRaceFinishedText(states[0].ToString());

        uiControl.SetForRaceFinished();
    }

    public void Pause() {
        isPaused = true;
        // A time scale of 0 freezes deltaTime, so the race and elimination countdowns stop too.
        Time.timeScale = 0f;
    }

    public void Resume() {
        isPaused = false;
        Time.timeScale = 1f;
    }

    public void ResetCar(int id) {
        cars[id].GetComponent<Drivetrain>().ResetToPath();
        AICar ai = cars[id].GetComponent<AICar>();
        if(ai != null)
            ai.ForcePointRefresh();
    }

    public void GoBackToMenu() {
        // Resumes first so the next scene does not load with time stopped.
        Resume();
        Application.LoadLevel(RaceData.IsDebug() ? "MenuMock" : "Menu");
    }

    public void EscapeButtonAction() {
        uiControl.EscapeAction();
    }

    void OnDestroy() {
        // Removes both registrations so the static Escape handler and the static loader event stop
        // calling a destroyed controller.
        EscapeButtonHandler.Deregister(this);
        RaceLoader.LoadingFinishedEvent -= LoadingFinished;
    }
}
