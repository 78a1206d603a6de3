/*
 * Drives an AI car. Each frame it casts four forward rays from the left and right proximity
 * sensors and two 1-unit side rays from the car axis against the Car layer. These decide whether a
 * slower opponent blocks the way and which side to go around it. After the race starts it scales
 * skill by the car's distance from the leader and resets the car when stuck. It steers toward the
 * current track point, offset by 3 units when overtaking, and advances through the points and
 * their speed-limit segments. The result is pushed to the Drivetrain as a forced speed limit. Init
 * relies on TrackController, AIManager and GameController instances already existing.
 */
using UnityEngine;

public class AICar : MonoBehaviour {
    private Transform tf;
    private Car car;
    private Drivetrain dt;
    private TrackController trackController;
    private AISpeedLimitsSelector aiSpeedSelector;

    public  float outputThrottle = 1;
    public float outputBrake;
    public bool outputDrift;

    private Transform leftRayPoint;
    private Transform rightRayPoint;
    private Transform centerRayPoint;
    private Transform centralPoint;

    private int opponentsLayer;

    private float aiNitroFactor;

    public float outputSteer;
    /// <summary>
    /// These are recomputed by SetSkill from aiSkillModifier; aiSkillSteerFactor stays 5 and
    /// multiplies the normalised steer value.
    /// </summary>
    private float aiSkillThrottleFactor = 1f;
    private float aiSkillMaxSpeedFactor = 1f;
    private float aiSkillSteerFactor = 5f;

    public float aiSkillModifierBase = 1f;
    public float aiSkillModifier = 1f;
    public float aiSkillModifyFactor = 1f;

    public bool isSlow;
    public int slowSpeed = 2;

    private Transform[] path;
    /// <summary>
    /// Index into path of the point being steered toward; Init sets it to the nearest point plus
    /// one.
    /// </summary>
    private int currentPathObj = 1;
    private int currMaxSpeed;
    private float setSpeed;
    private float distFromPath = 5;
    private float stuckTime;

    private bool raceStarted;

    /// <summary>
    /// 1-based segment number in speedLimitsArray; limitPosIndex 2 selects the speed inside each
    /// triplet, and limitPosIndex − 1 the segment's last point.
    /// </summary>
    private int currLimitIndex = 1;
    private int limitPosIndex = 2;
    private float baseMaxSpeed = 50;

    /// <summary>
    /// An opponent counts as faster when its speed exceeds this fraction of ours; at our 40 the
    /// threshold is 37.6.
    /// </summary>
    public float speedDifParameter = 0.94f;

    private Transform newWayPoint;
    private Transform helpTrackPosObj;

    public float turnMaxSpeed = 30f;
    public float aggressionTurnFactor = 0.2f;

    private float timeUntilStuck = 3f;

    public bool nitro;

    #region Normal speed limits 
    /// <summary>
    /// Triplets of first point, last point and speed. In this table segment 1 covers points 341–364
    /// at speed 250. Init replaces the table with the one from AISpeedLimitsSelector.
    /// </summary>
    private int[] speedLimitsArray = new int[] { 341, 364, 250, 365, 374, 150, 375, 400, 300, 401, 475, 350, 476, 488, 150, 489, 513, 300, 514, 525, 200, 526, 547, 300, 548, 556, 200,
                                                      0,   80, 300,  81, 107, 120, 108, 187, 300, 188, 240, 200, 241, 340, 350};
    #endregion  

    private bool isObstacle;

    void Awake() {
        tf = transform;
        // Bit mask for the Car layer, so raycasts only hit cars.
        opponentsLayer = 1 << LayerMask.NameToLayer("Car");
    }

    void Start() {
        Init();
    }

    /// <summary>
    /// The order matters. The Drivetrain supplies baseMaxSpeed, the skill data must be set before
    /// the speed table is loaded, and the path must exist before the starting point and speed are
    /// chosen. Without a path of more than three points, GetPath disables this component and the
    /// point setup is skipped.
    /// </summary>
    private void Init() {
        car = GetComponent<Car>();
        dt = GetComponent<Drivetrain>();
        baseMaxSpeed = dt.speedLimit;
        aiSpeedSelector = gameObject.GetOrAddComponent<AISpeedLimitsSelector>();
        trackController = TrackController.instance;

        AISkillData skillData = AIManager.instance.GetSkillData(car.id);

        SetBaseSkill(skillData.baseSkill);
        aiSkillModifyFactor = skillData.modifier;
        aiNitroFactor = skillData.nitroFactor;

        NormalSpeedLimitsLoad();

        newWayPoint = new GameObject("NewWayPoint").transform;
        helpTrackPosObj = new GameObject("HelpTrackPosObj").transform;

        GetPath();

        if(path != null) {           
            // Aims at the point after the nearest one, clamped to the last index so it stays valid
            // at the end of the path.
            currentPathObj = GetNearestPointIndex()+1;
            if(currentPathObj >= path.Length) currentPathObj = path.Length-1;
            // Always starts from the first speed segment; with the table above that is index 2,
            // speed 250.
            currMaxSpeed = speedLimitsArray[limitPosIndex + 3 * (currLimitIndex - 1)];
            setSpeed = currMaxSpeed;
            SetMaxSpeed(setSpeed);

            CreateRaycastOrigins();
        }

        // If the race is already running, no event subscription is needed; otherwise RaceStarted
        // flips the flag once.
        raceStarted = GameController.instance.raceStarted;
        if(!raceStarted)
            GameController.RaceStartedEvent += RaceStarted;
    }

    /// <summary>
    /// Unsubscribes so it runs only once, then starts the nitro cycle after a random 2–10 seconds.
    /// </summary>
    void RaceStarted() {
        raceStarted = true;
        GameController.RaceStartedEvent -= RaceStarted;

        this.Invoke(StartNitro, Random.Range(2f, 10f));
    }

    /// <summary>
    /// Nitro lasts 2 × nitroFactor seconds; EndNitro then schedules the next burst 8–15 seconds
    /// later, so the two form a repeating chain.
    /// </summary>
    void StartNitro() {
        nitro = true;
        this.Invoke(EndNitro, 2f * aiNitroFactor);
    }

    void EndNitro() {
        nitro = false;
        this.Invoke(StartNitro, Random.Range(8f, 15f));
    }

    public void SetBaseSkill(float baseSkill) {
        this.aiSkillModifierBase = baseSkill;
        SetSkill(1f);
    }

    public void SetSkill(float mod) {
        this.aiSkillModifier = mod * aiSkillModifierBase;
        // 1 + (m − 1) equals m, so throttle and max-speed factors are both the modifier clamped to
        // 0.25–1.75.
        aiSkillThrottleFactor = Mathf.Clamp(1f + (aiSkillModifier - 1f), 0.25f, 1.75f);
        aiSkillMaxSpeedFactor = Mathf.Clamp(aiSkillModifier, 0.25f, 1.75f);
    }

    private void NormalSpeedLimitsLoad() {
        speedLimitsArray = aiSpeedSelector.SelectNormalSpeedLimitsArray(car);
    }

    private void CreateRaycastOrigins() {
        Sensors carSensors = GetComponent<Sensors>();

        leftRayPoint = carSensors.proxSensorLeft;
        rightRayPoint = carSensors.proxSensorRight;
        centralPoint = carSensors.carAxis;
    }

    /// <summary>
    /// Requires more than three points, so the wrap to index 2 in GetSteer always lands on a valid
    /// point.
    /// </summary>
    private void GetPath() {
        Transform[] p = TrackController.instance.points;
        if(p != null && p.Length > 3) {
            path = p;
        } else {
            enabled = false;
        }
    }

    void Update() {
        isObstacle = false;
        bool sideCollision = false;
        bool isSideCollision = false;

        // Look-ahead is twice the speed, floored at 20: speed 15 gives 30, speed 5 gives 20.
        float baseDistance = dt.velo;
        float viewDistance = baseDistance * 2;

        if(viewDistance <= 20) viewDistance = 20;
        Vector3 tfPos = tf.position;

        RaycastHit leftHit;
        // The first forward hit sets isObstacle directly; later rays keep it true once set,
        // because they only clear it when it is still false and the opponent is faster.
        if(Physics.Raycast(leftRayPoint.position, tf.forward, out leftHit, viewDistance, opponentsLayer)) {
            
            if(leftHit.transform != tf) {
                Vector3 leftRay = (leftHit.transform.position - tfPos).normalized;
                // Each hitting ray overwrites sideCollision, so the last one that hits decides the
                // side passed to GetSteer.
                sideCollision = IsTooCloseToBound(leftHit, leftRay);
                if(IsOpponentFaster(leftHit)) {
                    isObstacle = false;
                } else {
                    isObstacle = true;
                }
            }
        }

        RaycastHit rightHit;
        if(Physics.Raycast(rightRayPoint.position, tf.forward, out rightHit, viewDistance, opponentsLayer)) {
            if(rightHit.transform != tf) {
                Vector3 rightRay = (rightHit.transform.position - tfPos).normalized;
                sideCollision = IsTooCloseToBound(rightHit, rightRay);
                if(!isObstacle && IsOpponentFaster(rightHit)) {
                    isObstacle = false;
                } else {
                    isObstacle = true;
                }
            }
            
        }

        RaycastHit leftHitPoint;

        if(Physics.Raycast(leftRayPoint.position, leftRayPoint.forward, out leftHitPoint, viewDistance, opponentsLayer)) {            
            if(leftHitPoint.transform != tf) {
                Vector3 leftRay = (leftHitPoint.transform.position - tfPos).normalized;
                sideCollision = IsTooCloseToBound(leftHitPoint, leftRay);
                if(!isObstacle && IsOpponentFaster(leftHitPoint)) {
                    isObstacle = false;
                } else {
                    isObstacle = true;
                }
            }
        }

        RaycastHit rightHitPoint;
        if(Physics.Raycast(rightRayPoint.position, rightRayPoint.forward, out rightHitPoint, viewDistance, opponentsLayer)) {
            if(rightHitPoint.transform != tf) {
                Vector3 rightRay = (rightHitPoint.transform.position - tfPos).normalized;
                sideCollision = IsTooCloseToBound(rightHitPoint, rightRay);
                if(!isObstacle && IsOpponentFaster(rightHitPoint)) {
                    isObstacle = false;
                } else {
                    isObstacle = true;
                }
            }
        }

        RaycastHit sideLeftHit;
        // A car within 1 unit along centralPoint.right sets sideCollision false, and one along
        // −right sets it true. Both set isSideCollision, and the −right ray wins when both hit.
        if(Physics.Raycast(centralPoint.position, centralPoint.right, out sideLeftHit, 1f, opponentsLayer)) {
            if(sideLeftHit.transform != tf) {
                isSideCollision = true;
                sideCollision = false;
            }
        }

        RaycastHit sideRightHit;
        if(Physics.Raycast(centralPoint.position, -centralPoint.right, out sideRightHit, 1f, opponentsLayer)) {
            if(sideRightHit.transform != tf) {
                isSideCollision = true;                
                sideCollision = true;
            }
        }

        // Segments with a speed of turnMaxSpeed or below never overtake; this also keeps the
        // divisor in GetSteer's overtaking formula above 20 with the default 30.
        if(currMaxSpeed <= turnMaxSpeed) {
            isObstacle = false;
        }

        if(raceStarted) {
            int distFromFirst = trackController.GetPointDistanceFromPlayer(car.id);

            // skillFactor spans −0.5 to 0.25. With a modify factor of 1, a distance of 10 gives
            // mod 0.75, and −5 gives mod 1.5.
            float skillFactor = Mathf.Clamp((float)distFromFirst/5f, -1f, .5f)*0.5f;
            SetSkill(1f - skillFactor*aiSkillModifyFactor);

            // After more than 3 seconds below speed 2, the car is reset through GameController. A
            // forced stop or any faster frame resets the timer.
            if(dt.velo < 2f && !dt.forcedStop) {
                stuckTime += Time.deltaTime;
                if(stuckTime > timeUntilStuck) {
                    GameController.instance.ResetCar(car.id);
                    stuckTime = 0;
                }
            } else {
                stuckTime = 0;
            }

            GetSteer(isObstacle, sideCollision, isSideCollision);
        } else {
            // Before the start the car holds full throttle with no steering and no brake.
            outputThrottle = 1f;
            outputBrake = 0f;
            outputSteer = 0f;
        }
    }

    /// <summary>
    /// Out-of-range or missing path points give false. Otherwise dir.z's sign picks the test. With
    /// dir.z &lt; 0, a point at z 10 and a hit at z 13 gives −3 &lt; −2.2, so false, while a hit at
    /// z 11 gives true. With dir.z ≥ 0, a difference above 2.2 gives true.
    /// </summary>
    private bool IsTooCloseToBound(RaycastHit hit, Vector3 dir) {
        bool left = false;
        if(path == null || currentPathObj > path.Length-1 || currentPathObj < 0 || path[currentPathObj] == null) {
            return false;
        }

        if(dir.z < 0) {
            if(path[currentPathObj].position.z - hit.transform.position.z < -2.2f) {
                left = false;
            } else {
                left = true;
            }
        } else {
            if(path[currentPathObj].position.z - hit.transform.position.z > 2.2f) {
                left = true;
            } else {
                left = false;
            }
        }
        return left;
    }

    /// <summary>
    /// Z difference from this car to the hit car.
    /// </summary>
    private float OpponentHorizontalDif(RaycastHit oponentHit) {
        return oponentHit.transform.position.z - tf.position.z;
    }

    private bool IsOpponentFaster(RaycastHit oponentHit) {
        // Hits without a transform or Drivetrain count as faster, so they never become obstacles.
        if(oponentHit.transform == null) return true;
        bool isFaster = false;
        Drivetrain opponentDT = oponentHit.transform.GetComponent<Drivetrain>();

        if(opponentDT == null)
            return true;

        float opponentVelo = opponentDT.velo;

        if(opponentVelo > speedDifParameter * dt.velo) {
            isFaster = true;
        }

        return isFaster;
    }

    /// <summary>
    /// Both helpers are re-parented to the current point each call. The target uses the point's x,
    /// the car's y and the offset waypoint's z, converted into the car's local space.
    /// </summary>
    private void GetSteer(bool isObstacle, bool isLeft, bool isSideCollision) {
        if(path == null || path[currentPathObj] == null) {
            return;
        }

        newWayPoint.parent = path[currentPathObj];
        helpTrackPosObj.parent = path[currentPathObj];

        newWayPoint.localPosition = Vector3.zero;
        helpTrackPosObj.CopyPosRotFrom(tf);

        float overtakeDist = 0;

        if(isObstacle) {
            overtakeDist = isLeft ? -3f : 3f;
        }

        newWayPoint.localPosition = new Vector3(overtakeDist, 0, 0);
        newWayPoint.localRotation = Quaternion.identity;

        Vector3 targetPos = tf.InverseTransformPoint(new Vector3(path[currentPathObj].position.x, transform.position.y, newWayPoint.position.z));

        if(!isObstacle) {
            // x/magnitude is the sine of the angle to the target, times 5. For x 1 and magnitude 5
            // this gives 1.0, which also turns on drifting above 0.8.
            outputSteer = targetPos.x/targetPos.magnitude;
            outputSteer *= aiSkillSteerFactor;
            outputDrift = Mathf.Abs(outputSteer) > 0.8f;

            // With a car alongside, steering toward the side given by isLeft is limited to ±0.1.
            if(isSideCollision && isLeft ^ outputSteer > 0) {
                outputSteer = Mathf.Clamp(outputSteer, -0.1f, 0.1f);
            }
        } else {
            aggressionTurnFactor = 0.2f;

            // Above 75% of turnMaxSpeed (22.5 by default) the overtake swerve doubles to 0.4. At
            // speed 40 and a segment speed of 60, the steer is 0.4 × (1 − 40/50) = 0.08, negated
            // when isLeft.
            float tDistFromPath = dt.velo;
            if(tDistFromPath > turnMaxSpeed*0.75f) {
                aggressionTurnFactor = 0.4f;
            }

            outputSteer = aggressionTurnFactor*(1-tDistFromPath/(currMaxSpeed-10));
            if(isLeft)
                outputSteer = -outputSteer;
        }

        // velo/20 only exceeds 9 above speed 180, so at normal speeds a point counts as reached
        // within 9 units.
        distFromPath = Mathf.Clamp((dt.velo/20), 9, 20);

        if(targetPos.magnitude <= distFromPath && dt.velo>0.02f) { 
            currentPathObj++;

            // Wrapping goes to index 2, not 0.
            if(currentPathObj >= path.Length)
                currentPathObj = 2;

            // Passing a segment's last point moves to the next triplet, and after the last triplet
            // it returns to 1. A 42-entry table has 14 segments.
            if(currentPathObj > speedLimitsArray[limitPosIndex - 1 + 3 * (currLimitIndex - 1)]) {
                currLimitIndex++;
                if(currLimitIndex == (speedLimitsArray.Length / 3 + 1)) {
                    currLimitIndex = 1;
                }
            }
        }

        int tempSpeedLimit;

        int index = limitPosIndex + 3 * (currLimitIndex - 1);
        currMaxSpeed = speedLimitsArray[index];
        // The cast truncates. A limit of 300 with modifier 0.75 gives 225, and baseMaxSpeed 50 ×
        // 0.75 = 37.5 then wins in the Min below.
        tempSpeedLimit = (int)(speedLimitsArray[index] * aiSkillModifier);      

        if(isSlow) {
            tempSpeedLimit = slowSpeed;
            SetMaxSpeed(tempSpeedLimit);
        } else {
            SetMaxSpeed(Mathf.Min(tempSpeedLimit, baseMaxSpeed * aiSkillMaxSpeedFactor));
        }

        outputThrottle = aiSkillThrottleFactor;
    }

    private void SetMaxSpeed(float newMaxSpeed) {
        dt.SetForcedSpeedLimit(newMaxSpeed);
    }

    /// <summary>
    /// Compares squared distances; returns −1 only for an empty path.
    /// </summary>
    private int GetNearestPointIndex() {
        int index = -1;
        float dist = float.MaxValue;
        Vector3 tfPos = tf.position;

        for(int i = 0; i < path.Length; i++){
            float newDist = (tfPos - path[i].position).sqrMagnitude;
            if(newDist < dist){
                dist = newDist;
                index = i;
            }
        }

        return index;
    }

    public void ForcePointRefresh() {
        // Unlike Init, this targets the nearest point itself rather than the one after it.
        currentPathObj = GetNearestPointIndex();
    }

    /// <summary>
    /// Unsubscribes in case the race never started and RaceStarted did not remove itself.
    /// </summary>
    private void OnDestroy() {
        GameController.RaceStartedEvent -= RaceStarted;
    }
}
