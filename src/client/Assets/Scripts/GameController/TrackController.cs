/*
 * Follows each racer's distance along a closed loop of waypoints and turns it into laps,
 * checkpoints, positions and world placements. Awake reads RaceData.current and lines racers up
 * behind the start with negative progress. It also builds the cumulative segment lengths that
 * every query relies on. Positions compare the fixed scores set by Rank and fall back to live
 * progress.
 */
using UnityEngine;

public class TrackController : MonoBehaviour {
    public static TrackController instance;

    public Transform[] points;
    public float halfWidth = 4f;
    public float gridSpacing = 5f;

    public int lapCount;
    public int racerCount;
    public float[] progress;

    private RaceType raceType;
    private float[] distances;
    private float pathLength;
    private float[] rankScores;
    private int rankedCount;

    void Awake() {
        instance = this;
        RaceData race = RaceData.current;
        raceType = race.raceType;
        lapCount = race.map.laps;
        racerCount = race.RacerCount;
        progress = new float[racerCount];
        rankScores = new float[racerCount];

        for(int i = 0; i < racerCount; i++)
            progress[i] = (i - racerCount + 1) * gridSpacing;

        distances = new float[points.Length + 1];
        for(int i = 0; i < points.Length; i++)
            distances[i + 1] = distances[i] + Vector3.Distance(points[i].position, points[(i + 1) % points.Length].position);
        pathLength = distances[points.Length];
    }

    public bool ShouldShowLaps() {
        return raceType != RaceType.Elimination;
    }

    public bool IsCheckpointRace() {
        return raceType == RaceType.Checkpoints;
    }

    public int GetTotalCheckpoints() {
        return points.Length * lapCount;
    }

    public int GetPassedCheckpoints(int id) {
        return GetLap(id) * points.Length + GetSegment(Mathf.Repeat(progress[id], pathLength));
    }

    public int GetLap(int id) {
        return Mathf.FloorToInt(progress[id] / pathLength);
    }

    public int GetRacerDisplayLap(int id) {
        // A racer still behind the line is on lap -1 and shows as lap 1. A racer past the last lap
        // stays at lapCount.
        return Mathf.Clamp(GetLap(id) + 1, 1, lapCount);
    }

    public float GetRaceProgress(int id) {
        return Mathf.Clamp01(progress[id] / (lapCount * pathLength));
    }

    public int GetPointDistanceFromPlayer(int id) {
        return (int)((progress[id] - progress[0]) * points.Length / pathLength);
    }

    // Finished racers rank above the racing ones in finishing order, dropped out ones below them
    public void Rank(int id, bool finished) {
        // A nonzero score marks a racer as ranked. For example, the first finisher gets 1e6, the
        // next gets 1e6 - 1, and a dropout ranked third gets 2 - 1e6.
        rankScores[id] = finished ? 1e6f - rankedCount : rankedCount - 1e6f;
        rankedCount++;
    }

    public int GetRacerPosition(int id) {
        int position = 0;
        for(int i = 0; i < racerCount; i++) {
            // Counts the racers ahead, with ties going to the lower index, so the leader gets
            // position 0.
            if(GetScore(i) > GetScore(id) || GetScore(i) == GetScore(id) && i < id)
                position++;
        }
        return position;
    }

    private float GetScore(int id) {
        return rankScores[id] != 0 ? rankScores[id] : progress[id];
    }

    public void Place(Transform tf, float distance, float offset) {
        float d = Mathf.Repeat(distance, pathLength);
        int i = GetSegment(d);
        Vector3 from = points[i].position;
        Vector3 to = points[(i + 1) % points.Length].position;

        tf.rotation = Quaternion.LookRotation(to - from);
        // tf.right is read after the rotation is set, so the offset shifts sideways to the
        // segment's direction.
        tf.position = Vector3.Lerp(from, to, (d - distances[i]) / (distances[i + 1] - distances[i])) + tf.right * offset;
    }

    private int GetSegment(float d) {
        int i = 0;
        // Finds the last point whose cumulative distance is at most d. Any d past the last point
        // falls in the closing segment.
        while(i < points.Length - 1 && distances[i + 1] <= d)
            i++;
        return i;
    }
}
