/*
 * NavMesh AI that moves between waypoint transforms and picks animations by mode. Each Update,
 * while the agent is enabled, SetupInternalValues samples arrival and the change timer and
 * re-applies the current waypoint, then Behave runs the mode: STAND moves on when the timer fires,
 * FLEE heads for the waypoint farthest from objectToAvoid while it is close, PURSUE chases a
 * target near the current waypoint. FLEE and PURSUE fall back to STAND out of range.
 * _currentPosition is the waypoint index shared by every destination step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Chicken : MonoBehaviour
{
    public enum ChickenBehaviourType
    {
        STAND,
        FLEE,
        PURSUE
    }
    [System.Serializable]
    public struct FleeBehaviourData
    {
        public Transform objectToAvoid;
        public float distanceToStartFleeing;
        public float fleeSpeedMultiplier;
    }
    [System.Serializable]
    public struct PursueBehaviourData
    {
        public Transform target;
        public float rangeToStartPursuing;
        public float pursuingSpeedMultiplier;
    }

    [SerializeField]
    private ChickenBehaviourType _chickenBehaviourType;

    /// <summary>
    /// Must hold at least one entry, and the first must have a parent, for Awake and
    /// SetDestination.
    /// </summary>
    [SerializeField]
    private Transform[] _positions;

    [SerializeField]
    private bool _changePositionWithTime;
    [SerializeField]
    private bool _selectRandomNewPosition;
    [SerializeField]
    private bool _waitUntilReachDestination;
    [SerializeField]
    private float _minTimeToChangePosition;
    [SerializeField]
    private float _maxTimeToChangePosition;
    [SerializeField]
    private bool _canRepeatPosition;
    [SerializeField]
    public FleeBehaviourData _fleeBehaviourData;
    [SerializeField]
    public PursueBehaviourData _pursueBehaviourData;

    [SerializeField]
    private NavMeshAgent _mNavMeshAgent;

    [SerializeField]
    private Animation _mAnimation;
    [SerializeField]
    private string[] _idleAnimations;
    [SerializeField]
    private string _walkAnimation;
    [SerializeField]
    private string[] _runAnimations;

    /// <summary>
    /// Agent speed at Awake; stand behaviour restores it and the flee and pursue multipliers scale
    /// it.
    /// </summary>
    float _originalSpeed;
    bool _reachedDestination;
    bool _timerIsComplete;

    int _currentPosition;

    private float _currentTimer;
    private float _currentTimeRangeRoll;

    private string _currentIdleAnimation;

    private bool _isFleeing;
    /// <summary>
    /// Seconds spent fleeing since the last flee waypoint choice; at 1 the choice is redone.
    /// </summary>
    private float _fleeingCounter;

    private bool _isPursuing;

    private void Awake()
    {
        if (_mNavMeshAgent == null)
            _mNavMeshAgent = GetComponent<NavMeshAgent>();

        // Kept off until Start; Update skips all behaviour while the agent is disabled.
        _mNavMeshAgent.enabled = false;

        _originalSpeed = _mNavMeshAgent.speed;
        
        // Moves the first waypoint's parent to the scene root, so the waypoint group no longer
        // follows whatever it was nested under.
        _positions[0].parent.SetParent(null);
    }

    // Use this for initialization
    void Start()
    {
        _mNavMeshAgent.enabled = true;
        SetDestination();

        RollTimeRange();

        _currentIdleAnimation = _idleAnimations[Random.Range(0, _idleAnimations.Length)];

        // Overrides the serialized _chickenBehaviourType, so every chicken starts in FLEE.
        _chickenBehaviourType = ChickenBehaviourType.FLEE;
    }

    // Update is called once per frame
    void Update()
    {
        if (_mNavMeshAgent.enabled)
        {
            SetupInternalValues();

            Behave();
        }
    }

    /// <summary>
    /// Runs before Behave, so _isFleeing and _isPursuing read here still hold last frame's values;
    /// re-applying the waypoint each frame is also how a _currentPosition chosen in Behave reaches
    /// the agent, one frame later.
    /// </summary>
    void SetupInternalValues()
    {
        _reachedDestination = CheckReachedDestination();
        _timerIsComplete = CheckIfTimerIsComplete();

        SetDestination();
    }

    void Behave()
    {
        switch (_chickenBehaviourType)
        {
            case ChickenBehaviourType.STAND:
                {
                    StandBehave();
                    break;
                }
            case ChickenBehaviourType.FLEE:
                {
                    FleeBehave();
                    break;
                }
            case ChickenBehaviourType.PURSUE:
                {
                    PursueBehave();
                    break;
                }
        }
    }

    /// <summary>
    /// Walk animation plays until arrival, then the idle clip; each timer completion picks a new
    /// idle clip and, if enabled, a new waypoint.
    /// </summary>
    void StandBehave()
    {
        _mNavMeshAgent.speed = _originalSpeed;

        if (_reachedDestination == true)
            _mAnimation.CrossFade(_currentIdleAnimation);
        else
            _mAnimation.CrossFade(_walkAnimation);

        if (_timerIsComplete == true)
        {
            _currentIdleAnimation = _idleAnimations[Random.Range(0, _idleAnimations.Length)];

            if (_changePositionWithTime == true)
            {
                GetNewPosition();
                SetDestination();
            }
        }
    }

    void FleeBehave()
    {
        float distance = Vector3.Distance(transform.position, _fleeBehaviourData.objectToAvoid.position);

        if (distance <= _fleeBehaviourData.distanceToStartFleeing)
        {
            _isFleeing = true;

            // Retargets on arrival or after one second of fleeing, so the escape point is
            // re-evaluated as objectToAvoid moves.
            if (_reachedDestination == true || _fleeingCounter >= 1f)
            {
                _fleeingCounter = 0f;

                // Only updates _currentPosition; the agent receives it from SetupInternalValues
                // next frame.
                GetFarestPositionFromObjetcToAvoid();

                _mNavMeshAgent.speed = _originalSpeed * _fleeBehaviourData.fleeSpeedMultiplier;
                _mAnimation.CrossFade(_runAnimations[0]);
            }
        }
        else
        {
            _isFleeing = false;

            StandBehave();
        }
    }

    void PursueBehave()
    {
        // Range is measured from the current waypoint to the target, not from the chicken; needs
        // at least two run animations.
        float distance = Vector3.Distance(_positions[_currentPosition].position, _pursueBehaviourData.target.position);

        if (distance < _pursueBehaviourData.rangeToStartPursuing)
        {
            // Replaces, for this frame, the waypoint destination SetupInternalValues just set.
            _mNavMeshAgent.SetDestination(_pursueBehaviourData.target.position);

            _mNavMeshAgent.speed = _originalSpeed * _pursueBehaviourData.pursuingSpeedMultiplier;
            _mAnimation.CrossFade(_runAnimations[1]);

            _isPursuing = true;
        }
        else
        {
            _isPursuing = false;

            StandBehave();
        }
    }

    void GetNewPosition()
    {
        if (_selectRandomNewPosition == true)
            GetRandomPosition();
        else
            GetNextPosition();
    }

    /// <summary>
    /// Keeps the strictly largest distance, so ties go to the lower index. Example: distances 4, 9,
    /// 6 with current index 1 and repeats off give index 2; with repeats on, index 1.
    /// </summary>
    void GetFarestPositionFromObjetcToAvoid()
    {
        int distancePositionIndex = 0;
        float distancePosition = 0f;

        for (int i = 0; i < _positions.Length; i++)
        {
            float distance = Vector3.Distance(_fleeBehaviourData.objectToAvoid.position, _positions[i].position);

            if (distancePosition < distance)
            {
                if (_canRepeatPosition == false)
                {
                    if (_positions.Length > 1)
                    {                        
                        if (_currentPosition != i)
                        {
                            distancePosition = distance;
                            distancePositionIndex = i;
                        }
                    }
                    else
                    {
                        distancePosition = distance;
                        distancePositionIndex = i;
                    }                    
                }
                else
                {
                    distancePosition = distance;
                    distancePositionIndex = i;
                }
            }
        }

        _currentPosition = distancePositionIndex;
    }

    void GetNextPosition()
    {
        _currentPosition++;

        if (_currentPosition >= _positions.Length)
            _currentPosition = 0;
    }

    /// <summary>
    /// List.Remove removes by value, which equals the index here. With three waypoints, current 1
    /// and repeats off, the pick is 0 or 2; the int Random.Range excludes its upper bound.
    /// </summary>
    void GetRandomPosition()
    {
        List<int> positions = new List<int>();

        for (int i = 0; i < _positions.Length; i++)
        {
            positions.Add(i);
        }

        if (_canRepeatPosition == false)
        {
            if (_positions.Length > 1)
            { 
                positions.Remove(_currentPosition);
            }
        }

        int randomPosition = positions[Random.Range(0, positions.Count)];

        _currentPosition = randomPosition;
    }

    void SetDestination()
    {
        _mNavMeshAgent.destination = _positions[_currentPosition].position;
    }

    /// <summary>
    /// Pursuing pauses the change timer and fleeing feeds _fleeingCounter instead. Otherwise the
    /// timer runs always or only at the destination, per _waitUntilReachDestination. Example: a
    /// roll of 3.4 s returns true on the first frame the timer reaches 3.4, then rerolls and
    /// restarts at 0.
    /// </summary>
    bool CheckIfTimerIsComplete()
    {
        if (_isPursuing == true)
            return false;

        if (_isFleeing == true)
        {
            _fleeingCounter += Time.deltaTime;

            return false;
        }

        if (_waitUntilReachDestination == true)
        {
            if (_reachedDestination == true)
            {
                _currentTimer += Time.deltaTime;
            }
        }
        else
        {
            _currentTimer += Time.deltaTime;
        }

        if (_currentTimer >= _currentTimeRangeRoll)
        {
            RollTimeRange();

            return true;
        }
        
        return false;
    }

    void RollTimeRange()
    {
        _currentTimeRangeRoll = Random.Range(_minTimeToChangePosition, _maxTimeToChangePosition);

        _currentTimer = 0f;
    }

    /// <summary>
    /// Arrived means no path is being computed, remaining distance is within stopping distance, and
    /// the agent has no path or has stopped moving.
    /// </summary>
    bool CheckReachedDestination()
    {
        if (!_mNavMeshAgent.pathPending)
            if (_mNavMeshAgent.remainingDistance <= _mNavMeshAgent.stoppingDistance)
                if (!_mNavMeshAgent.hasPath || _mNavMeshAgent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }

        return false;
    }

    void SetThisForSave(bool fromAutoSave = false)
    {
    }

    private void OnEnable()
    {
        // Paired with OnDisable so the save event does not reach a disabled or destroyed chicken.
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    private void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
    }
}
