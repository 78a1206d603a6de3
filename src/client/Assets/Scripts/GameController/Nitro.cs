/*
 * Keeps a count of nitro tanks that Init copies from NitroParams. Fire spends one tank only while
 * none is active, then schedules Burnout, which clears active again.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {
    public int tanks;
    public float timePerTank;
    public float maxSpeed;
    public bool active;

    public void Init(NitroParams nitroParams) {
        tanks = nitroParams.tanks;
        timePerTank = nitroParams.timePerTank;
        maxSpeed = nitroParams.maxSpeed;
    }

    public void Fire() {
        if(!active && tanks > 0) {
            tanks--;
            active = true;
            this.Invoke(Burnout, timePerTank);
        }
    }

    private void Burnout() {
        active = false;
    }
}
