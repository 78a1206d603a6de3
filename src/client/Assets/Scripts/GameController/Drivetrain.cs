/*
 * Moves a car along the track each time Drive runs: throttle and brake change its speed under a
 * cap, steering shifts its sideways offset within the track's half width, and Move adds the
 * distance to the car's track progress and places it there. Init must run first to fetch the car's
 * components and the track and to set the cap.
 */
using UnityEngine;

public class Drivetrain : MonoBehaviour {
    public float speedLimit;
    public float velo;
    public bool forcedStop = true;

    private DrivetrainParams dtParams;
    private float currentLimit;
    private float offset;
    private Car car;
    private Nitro nitro;
    private Rigidbody rb;
    private TrackController track;

    public void Init(DrivetrainParams dtParams) {
        this.dtParams = dtParams;
        speedLimit = dtParams.maxSpeed;
        currentLimit = speedLimit;
        car = GetComponent<Car>();
        nitro = GetComponent<Nitro>();
        rb = GetComponent<Rigidbody>();
        track = TrackController.instance;
        Move(0f);
    }

    public void SetForcedSpeedLimit(float limit) {
        currentLimit = limit;
    }

    // Undoes the KM2Units of DrivetrainParams.maxSpeed; SpeedDisplay undoes its dataSpeedFactor
    public float GetDisplaySpeed() {
        return velo * GameConst.Units2KM;
    }

    public void Drive(float throttle, float brake, float steer) {
        // forcedStop starts true, so until it is cleared every Drive call brakes fully.
        if(forcedStop) {
            throttle = 0f;
            brake = 1f;
        }

        // While nitro is active, its top speed replaces any forced limit.
        float limit = nitro.active ? nitro.maxSpeed : currentLimit;
        velo = Mathf.Clamp(velo + (dtParams.accelPower * throttle - dtParams.brakePower * brake) * Time.deltaTime, 0f, limit);

        float side = velo * Mathf.Sin(Mathf.Clamp(steer, -1f, 1f) * dtParams.steeringAngle * Mathf.Deg2Rad);
        offset = Mathf.Clamp(offset + side * Time.deltaTime, -track.halfWidth, track.halfWidth);

        Move(velo * Time.deltaTime);
    }

    public void ResetToPath() {
        velo = 0f;
        offset = 0f;
        Move(0f);
    }

    private void Move(float distance) {
        track.progress[car.id] += distance;
        track.Place(transform, track.progress[car.id], offset);
        rb.velocity = transform.forward * velo;
    }
}
