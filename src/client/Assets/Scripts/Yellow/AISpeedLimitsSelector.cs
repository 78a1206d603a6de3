using UnityEngine;

public class AISpeedLimitsSelector : MonoBehaviour {
    // One triplet (first point, last point, speed) for the whole path
    public int[] SelectNormalSpeedLimitsArray(Car car) {
        return new int[] { 0, TrackController.instance.points.Length, (int)car.GetComponent<Drivetrain>().speedLimit };
    }
}
