/*
 * Drives one racer each frame. A car with an AICar component follows the AI's throttle, brake,
 * steer and nitro outputs. The player's car takes brake and nitro from swipes and steering from
 * ControlButtons. Collisions after the race start cost hitpoints, and reaching zero reports the
 * car destroyed once.
 */
using UnityEngine;

public class Car : MonoBehaviour {
    public int id;
    public int hitpoints;
    public float damageFactor = 1f;

    private Drivetrain drivetrain;
    private Nitro nitro;
    private AICar ai;
    private ControlButtons controls;

    public void Init(int id, CarParams carParams, ControlButtons controls) {
        this.id = id;
        this.controls = controls;
        hitpoints = carParams.hitpoints;
        drivetrain = GetComponent<Drivetrain>();
        nitro = GetComponent<Nitro>();
        // GameController adds AICar before calling Init, so AI cars find it here and the player's
        // car gets null.
        ai = GetComponent<AICar>();

        nitro.Init(carParams.nitroParams);
        drivetrain.Init(carParams.dtParams);
    }

    void Update() {
        if(ai != null) {
            if(ai.nitro)
                nitro.Fire();
            drivetrain.Drive(ai.outputThrottle, ai.outputBrake, ai.outputSteer);
        } else {
            SwipeControl swipe = controls.swipeControl;
            if(swipe.nitro)
                nitro.Fire();
            // Full throttle unless braking, and braking drops the throttle to zero.
            drivetrain.Drive(swipe.brake ? 0f : 1f, swipe.brake ? 1f : 0f, controls.Steer);
        }
    }

    void OnCollisionEnter(Collision collision) {
        if(hitpoints > 0 && GameController.instance.raceStarted) {
            // Damage is impact speed times damageFactor, rounded up: a hit at 4.2 with factor 1
            // costs 5. The result is clamped at 0, and the guard above means CarDestroyed fires
            // only on the hit that reaches zero.
            hitpoints = Mathf.Max(0, hitpoints - Mathf.CeilToInt(collision.relativeVelocity.magnitude * damageFactor));
            if(hitpoints == 0)
                GameController.instance.CarDestroyed(id);
        }
    }
}
