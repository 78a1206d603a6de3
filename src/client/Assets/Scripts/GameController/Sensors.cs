/*
 * Holds transforms for the left and right proximity sensors and the car axis.
 */
using UnityEngine;

public class Sensors : MonoBehaviour {
    public Transform proxSensorLeft;
    public Transform proxSensorRight;
    public Transform carAxis;
}
