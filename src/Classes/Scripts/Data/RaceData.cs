/*
 * Describes one race: the map, the racer slots, the per-position results and the currency picked
 * up during the race. The race type comes from the game mode of the map's parent, and the
 * constructors size the racer slots from it. Slot 0 is the player, whose result is found by
 * racerID 0. Results are indexed by finishing position. The reward methods turn the player's
 * position, or its checkpoint count in Checkpoints races, into an achieved value for the map's
 * goal. GetTotalReward only previews, and MarkRewardAsCollected marks the goal steps. The static
 * current holds the active race.
 */
using UnityEngine;

public class RaceResult
{
    /// <summary>
    /// -1 marks a result slot nobody has filled, which IsSet tests.
    /// </summary>
    public int racerID = -1;
    public float time = 0;
    /// <summary>
    /// Used instead of position as the achieved value for Checkpoints goals.
    /// </summary>
    public int otherGoalCount = 0; //race type counter
    public bool cancelled = false;
    public bool destroyed = false;

    public bool IsSet()
    {
        return racerID != -1;
    }
}

public class RaceData
{
    public static RaceData current;
    public MapData map;
    public RacePlayerData[] racers;
    public RaceResult[] racerResults;
    public RaceType raceType;
    public bool isFinished = false;
    public bool isRewardCollected = false;
    private int goldAcquiredByPlayer;
    private int expAcquiredByPlayer;

    public int playerRemainingHitPoints;
    public bool playerReceivedAnyDamage;

    /// <summary>
    /// Fills only the map and race type. racers and racerResults stay unset.
    /// </summary>
    public RaceData(MapData map)
    {
        this.map = map;
        // Needs map.parent to be set, which MapData.Init does.
        raceType = GetRaceType();
    }

    public RaceData(MapData map, RacePlayerData[] racers)
    {
        this.map = map;
        raceType = GetRaceType();

        if (raceType == RaceType.Checkpoints)
        {
            // Any extra racers passed in are dropped.
            this.racers = new RacePlayerData[] { racers[0] }; //only player in checkpoints mode
        }
        else
        {
            this.racers = racers;
        }

        InitResults(this.racers.Length);
    }

    public RaceData(MapData map, RacePlayerData player)
    {
        this.map = map;
        raceType = GetRaceType();

        // Slot count comes from the race type: 4 for Classic, Destruction and Elimination, 2 for
        // Duel, 1 for Checkpoints.
        racers = new RacePlayerData[GetRacerCountFromType(raceType)];

        //Set player
        racers[0] = player; // set player as racer 1 always

        //Generate random opponents
        RandomRacers();

        //Init results
        InitResults(racers.Length);
    }

    /// <summary>
    /// Debug race: uses the debug map and a racer count clamped to 1 to 6. raceType keeps its
    /// default value.
    /// </summary>
    public RaceData(int racerCount = 1)
    {
        SetDebugMap();
        SetDebugRacers(racerCount);
    }

    public int GoldAcquiredByPlayer
    {
        get
        {
            return goldAcquiredByPlayer;
        }
        set
        {
            goldAcquiredByPlayer = value;
        }
    }

    public int ExpAcquiredByPlayer
    {
        get
        {
            return expAcquiredByPlayer;
        }
        set
        {
            expAcquiredByPlayer = value;
        }
    }

    public int RacerCount
    {
        get
        {
            return racers.Length;
        }
    }

    public void SetCancelled(int id, int position)
    {
        // position indexes racerResults. Cancelled results get a fixed time and the cancelled
        // flag.
        var res = racerResults[position];
        res.racerID = id;
        res.time = 99999f;
        res.cancelled = true;
    }

    public void SetDestroyed(int id, int position, float time)
    {
        var res = racerResults[position];
        res.racerID = id;
        res.time = time;
        res.destroyed = true;
    }

    /// <summary>
    /// Time-based result. An int third argument selects the goal-count overload below, so pass a
    /// float such as 12f for a time.
    /// </summary>
    public void SetResult(int id, int position, float time)
    {
        var res = racerResults[position];
        res.racerID = id;
        res.time = time;
    }

    public void SetResult(int id, int position, int goalCount)
    {
        var res = racerResults[position];
        res.racerID = id;
        // Also clears a cancelled flag set earlier on this slot.
        res.cancelled = false;
        res.otherGoalCount = goalCount;
    }

    public void SetRemainingPlayerHitPoints(int remainingHitPoints)
    {
        // Written into the car data of slot 0, not into playerRemainingHitPoints.
        var data = racers[0].carParams.data;
        data.RemainingPlayerHitpoints = remainingHitPoints;
    }

    public void SetPlayerReceivedDamage(bool playerReceivedDamage)
    {
        playerReceivedAnyDamage = playerReceivedDamage;
    }

    public void SetFinished()
    {
        isFinished = true;
    }

    public static bool IsCurrentFinished()
    {
        return current != null && current.isFinished;
    }

    /// <summary>
    /// Retreive game type from active game mode.
    /// </summary>
    public RaceType GetRaceType()
    {
        // One-to-one mapping. A mode not listed falls back to Classic.
        switch (map.parent.mode)
        {
            case GameMode.Classic:
                return RaceType.Classic;

            case GameMode.Duel:
                return RaceType.Duel;

            case GameMode.Destruction:
                return RaceType.Destruction;

            case GameMode.Checkpoints:
                return RaceType.Checkpoints;

            case GameMode.Elimination:
                return RaceType.Elimination;
        }

        return RaceType.Classic;
    }

    public int GetRacerCountFromType(RaceType raceType)
    {
        int count = 1;
        switch (raceType)
        {
            case RaceType.Classic:
                count = 4;
                break;

            case RaceType.Duel:
                count = 2;
                break;

            case RaceType.Checkpoints:
                count = 1;
                break;

            case RaceType.Destruction:
                count = 4;
                break;

            case RaceType.Elimination:
                count = 4;
                break;
        }
        return count;
    }

    public string GetTrackSceneName()
    {
        // Tracks not listed load the "TrackTest" scene.
        var levelName = "TrackTest";

        switch (map.track)
        {
            case TrackType.Track1:
                levelName = "Track1";
                break;

            case TrackType.TrackBeach:
                levelName = "Track4";
                break;

            case TrackType.TrackToronto:
                levelName = "Track_Toronto";
                break;
        }

        return levelName;
    }

    public void LoadLevel()
    {
        Application.LoadLevel(GetTrackSceneName());
    }

    public Reward GetTotalReward()
    {
        var playerIndex = GetPlayerResultIndex();
        Reward reward;

        // Checkpoints uses the player's checkpoint count; other types use the position, index + 1.
        // If the player finishes second, index 1 gives 2, and with Position steps 1, 2, 3 the
        // still-open steps valued 2 and 3 pay.
        if (raceType == RaceType.Checkpoints)
        {
            reward = map.GetGoalReward(racerResults[playerIndex].otherGoalCount);
        }
        else
        {
            reward = map.GetGoalReward(playerIndex + 1);
        }

        // In-race gold and exp are added on top. VIP comes only from the goal.
        reward = new Reward(reward.Gold + GoldAcquiredByPlayer, reward.Vip, reward.Exp + ExpAcquiredByPlayer);

        return reward;
    }

    public void MarkRewardAsCollected()
    {
        // Marks the same goal steps that GetTotalReward priced. It neither pays the player nor
        // saves.
        isRewardCollected = true;
        var playerIndex = GetPlayerResultIndex();
        if (raceType == RaceType.Checkpoints)
        {
            map.CompleteGoal(racerResults[playerIndex].otherGoalCount);
        }
        else
        {
            map.CompleteGoal(playerIndex + 1);
        }
    }

    /// <summary>
    /// Retrives index of player's place. Used to retrive reward. Always 0 for checkpoints.
    /// </summary>
    /// <returns></returns>
    public int GetPlayerResultIndex()
    {
        // Scans the results for racerID 0. If none is found, 0 is returned, which matches the
        // single slot in Checkpoints.
        for (int i = 0; i < RacerCount; i++)
        {
            if (racerResults[i].racerID == 0)
                return i;
        }

        return 0; //always 0 for checkpoints
    }

    /// <returns><c>true</c>, if positions are counted from 1 upwards, <c>false</c> if downwards.</returns>
    public bool ArePositionsCountedUpwards()
    {
        // Destruction and Elimination count downwards; all other types count upwards.
        return raceType != RaceType.Destruction && raceType != RaceType.Elimination;
    }

    private void SetRacerCount(int racerCount)
    {
        racerCount = Mathf.Clamp(racerCount, 1, 6); //Can't have less than 1 or more than 6 racers.

        racers = new RacePlayerData[racerCount];

        InitResults(racerCount);
    }

    private void InitResults(int racerCount)
    {
        racerResults = new RaceResult[racerCount];

        // Every slot gets an empty result with racerID -1.
        for (int i = 0; i < racerCount; i++)
        {
            racerResults[i] = new RaceResult();
        }
    }

    private void RandomRacers()
    {
        // Fills slots 1 to 3 only up to the array length. mapAIData.aiCars must have an entry for
        // each opponent slot filled.
        var mapAIData = map.mapAIData;
        var carDataManager = DataManager.Instance.carDataManager;

        //generate opponents
        //minimum
        if (racers.Length > 1)
        {
            var ai1Data = mapAIData.aiCars[0];
            racers[1] = new RacePlayerData("AI1", carDataManager.GetRandomCar(ai1Data.maxLevel).GetRandomParams(ai1Data.upgradeCount));
        }
        //if at least 3 racers
        if (racers.Length > 2)
        {
            var ai2Data = mapAIData.aiCars[1];
            racers[2] = new RacePlayerData("AI2", carDataManager.GetRandomCar(ai2Data.maxLevel).GetRandomParams(ai2Data.upgradeCount));
        }

        //if at least 4 racers
        if (racers.Length > 3)
        {
            var ai3Data = mapAIData.aiCars[2];

            var playerModel = racers[0].carParams.data.model;
            var playerLvL = carDataManager.GetLevelByCarModel(playerModel);

            var model = playerModel;
            // Slot 3 reuses the player's model unless that model's level exceeds the AI limit. In
            // that case a random model within the limit is chosen.
            if (playerLvL > ai3Data.maxLevel)
                model = carDataManager.GetRandomCarModel(ai3Data.maxLevel);

            //AI car must maximally be 2 upgrades below player
            var upgradeCount = Mathf.Max(racers[0].carParams.upgradeCount - 2, 0);
            // For example, a player with 5 upgrades gives 3, and a player with 1 gives 0.
            racers[3] = new RacePlayerData("AI3", carDataManager.GetRandomCarParams(model, upgradeCount));
        }
    }

    public CarParams GetParamsForRacer(int id)
    {
        // id indexes the racer slots, so 0 is the player.
        return racers[id].carParams;
    }

    public static bool IsDebug()
    {
        // True only when the current race's map is the debug map instance itself.
        return current != null && current.map != null && current.map == DebugMapData.Instance;
    }

    public static void SetDebugRace(int racerCount = 1)
    {
        current = new RaceData(racerCount);
    }

    private void SetDebugMap()
    {
        map = DebugMapData.Instance;
    }

    private void SetDebugRacers(int racerCount = 1)
    {
        SetRacerCount(racerCount);

        for (int i = 0; i < RacerCount; i++)
        {
            racers[i] = new RacePlayerData();
            racers[i].name = (i == 0) ? "Player" : "AI" + i;
            // Every debug racer uses the current params of the first car in the car data manager.
            racers[i].carParams = DataManager.Instance.carDataManager[0].GetCurrentParams();
        }
    }
}

public class RacePlayerData
{
    public string name;
    public CarParams carParams;

    public RacePlayerData()
    {
    }

    public RacePlayerData(string name, CarParams carParams)
    {
        this.name = name;
        this.carParams = carParams;
    }

    public string PrefabName
    {
        get
        {
            // Requires carParams to be set.
            return carParams.prefabName;
        }
    }
}
