/*
 * Places one marker per racer along a bar by that racer's track progress. Unused markers are
 * hidden at start, and a removed racer's marker is hidden.
 */
using UnityEngine;

public class RaceProgressBar : MonoBehaviour
{
    public Transform[] markers;
    public float length = 4f;

    TrackController track;

    void Start()
    {
        track = TrackController.instance;

        for (int i = 0; i < markers.Length; i++)
        {
            markers[i].gameObject.SetActive(i < track.racerCount);
        }
    }

    void Update()
    {
        for (int i = 0; i < track.racerCount; i++)
        {
            // Progress 0.5 on a bar of length 4 puts the marker at local x 2.
            markers[i].SetLocalPositionX(length * track.GetRaceProgress(i));
        }
    }

    public void RemoveRacer(int racerID)
    {
        markers[racerID].gameObject.SetActive(false);
    }
}
