/*
 * Drives an interactable NPC over a NavMesh between scene transforms: each frame Update calls
 * Walk, which sends the agent to the next point in list order or a custom order, to a random
 * point, or after one tracked transform, gated by arrival checks and a random wait. Being
 * triggered stops the agent and shows the interaction UI, and Leave lets it move again. The
 * followed transform index is saved with the interactable properties and read back in LoadData.
 * Start also registers the NPC's transform with RespawnManager so collectables do not respawn
 * within its CollisionThreshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class InteractableNPCWalker : InteractableNPC
{
    public Walker.MovementType movementType;
    public List<Transform> pathPositions;
    public NavMeshAgent myNavMeshAgent;
    public float minimumTimeToMove = 4;
    public float maximumTimeTorMove = 8;
    public bool waitForTimer = true;
    public bool waitToReachDestination = true;
    public bool canRepeatPosition = true;
    /// <summary>
    /// -1 means no random point has been picked yet, so the next non-repeating pick may choose any
    /// index.
    /// </summary>
    private int lastRandomPosition = -1;
    private float timer;
    private float timerLimit;
    /// <summary>
    /// One cursor serves both the plain and the custom order; GetNextPosition restarts at 0 when it
    /// points past the end of the order in use.
    /// </summary>
    private int currentPathPosition;
    public bool followCustomOrder = false;
    public int[] customOrder;
    private bool timerCanCount = true;
    /// <summary>
    /// While false, Update skips Walk, so no new destination is chosen and the agent keeps its
    /// current one.
    /// </summary>
    protected bool ableToMove = true;

    /// <summary>
    /// Index into pathPositions of the transform chased in FOLLOW mode; this is the value saved and
    /// restored.
    /// </summary>
    protected int currentFollowing;

    void Start()
    {
        LoadData();
        if (myNavMeshAgent == null) {
            myNavMeshAgent = GetComponent<NavMeshAgent>();
        }
        // The first wait is random between the two bounds, e.g. 4 to 8 seconds with the defaults.
        timerLimit = UnityEngine.Random.Range(minimumTimeToMove, maximumTimeTorMove);
        RespawnManager.Instance.AddCollider(this.transform);
    }

    protected virtual void LoadData() {
        // A new game has nothing saved, so currentFollowing keeps its default of 0.
        if (SaveLoadManager.IsCurrentGameNew()) {
            return;
        }
        int index = SaveLoadManager.GetWalkerTarget(this.gameObject.name);
        SetFollowTarget(index);
    }

    void Update()
    {
        if (ableToMove) {
            Walk(); 
        }
    }

    public override void Trigger(bool t)
    {
        // Calls that repeat the current state are ignored, so the UI and highlight toggles run
        // only on a change.
        if (triggerred == t)
        {
            return;
        }
        triggerred = t;
        // Untriggering only hides the UI and highlight; the agent stays stopped until Leave
        // releases it.
        if (!triggerred)
        {
            SetCurrentInteracing(false);
            NewInteractionUI.instance.HideActions();
            HighlightRenderer(false);
        }
        else
        {
            // The agent is stopped first so the NPC stands still while the player interacts.
            StopMoving();
            SetCurrentInteracing(true);
            SetInteractionAction();
            HighlightRenderer(true);
        }

    }

    public override void Leave()
    {
        base.Leave();
        // isStopped is changed only on an enabled agent, while autoRepath is restored either way,
        // undoing StopMoving.
        if (myNavMeshAgent.enabled) {
            myNavMeshAgent.isStopped = false;
        }
        myNavMeshAgent.autoRepath = true;
    }

    protected virtual void StopMoving() {
        myNavMeshAgent.isStopped = true;
        myNavMeshAgent.autoRepath = false;
    }

    /// <summary>
    /// Adds frame time and returns true once per elapsed interval, then rolls a new limit and
    /// restarts from 0; e.g. with a limit of 5.3 s it fires on the first frame past 5.3 s. When
    /// Walk calls it only after arrival, only idle time is counted.
    /// </summary>
    bool CheckIfReachedTimer() {
        if (timerCanCount) {
            timer += Time.deltaTime;
            if (timer > timerLimit) {
                timerLimit = UnityEngine.Random.Range(minimumTimeToMove, maximumTimeTorMove);
                timer = 0;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Arrived means no path is being computed, the remaining distance is within stoppingDistance,
    /// and the agent either has no path or has zero velocity.
    /// </summary>
    bool CheckIfReachedDestination() {
        if (!myNavMeshAgent.pathPending) {
            if (myNavMeshAgent.remainingDistance <= myNavMeshAgent.stoppingDistance) {
                if (!myNavMeshAgent.hasPath || myNavMeshAgent.velocity.sqrMagnitude == 0) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// With canRepeatPosition any point may come up again; otherwise the first pick is free and
    /// each later pick excludes only the previous one, e.g. with 3 points and last pick 1 the
    /// candidates are 0 and 2.
    /// </summary>
    Vector3 GetRandomDestitation() {
        if (canRepeatPosition) {
            return pathPositions[UnityEngine.Random.Range(0,pathPositions.Count)].position;
        } else {

            if (lastRandomPosition == -1) {
                lastRandomPosition = UnityEngine.Random.Range(0, pathPositions.Count);
            } else {
                List<int> positions = new List<int>();
                for (int i = 0; i < pathPositions.Count; i++)
                {
                    positions.Add(i);
                }
                positions.Remove(lastRandomPosition);
                int index = UnityEngine.Random.Range(0, positions.Count);
                lastRandomPosition = positions[index];
            }
            return pathPositions[lastRandomPosition].position;
        }
    }

    Vector3 GetNextPosition() {
        // The custom order is used only when enabled and non-empty; its entries are indices into
        // pathPositions, e.g. {2, 0, 3} visits points 2, 0, 3 and then 2 again.
        if (followCustomOrder && customOrder != null && customOrder.Length > 0) {
            int customOrderIndex = currentPathPosition < customOrder.Length ? currentPathPosition : 0;
            currentPathPosition++;
            // Wrapping after the last entry makes the route loop.
            if (currentPathPosition > customOrder.Length - 1) {
                currentPathPosition = 0;
            } 
            return pathPositions[customOrder[customOrderIndex]].position;
        } else {
            int index = currentPathPosition < pathPositions.Count ? currentPathPosition : 0;
            currentPathPosition++;
            if (currentPathPosition > pathPositions.Count - 1) {
               currentPathPosition = 0;
            } 
            return pathPositions[index].position;
        }
    }

    /// <summary>
    /// Reads the transform's position on each call, so a moving target is tracked.
    /// </summary>
    protected Vector3 GetFollowPosition() {
        return pathPositions[currentFollowing].position;
    }

    protected virtual void Walk() {
        switch (movementType)
        {
            // Plain path: moves on to the next point as soon as the current one is reached, with
            // no wait.
            case Walker.MovementType.PATH:
                if (CheckIfReachedDestination())
                {
                    myNavMeshAgent.SetDestination(GetNextPosition());
                }
                break;
            case Walker.MovementType.PATH_BY_TIMER:
                // The timer is checked only inside the arrival check, so the random wait starts
                // once the NPC stands at its point.
                if (waitToReachDestination)
                {
                    if (CheckIfReachedDestination())
                    {
                        if (CheckIfReachedTimer())
                        {
                            myNavMeshAgent.SetDestination(GetNextPosition());
                        }
                    }
                } else
                {
                    // Without waiting for arrival, the NPC is redirected at each timer expiry,
                    // even mid-route.
                    if (CheckIfReachedTimer())
                    {
                        myNavMeshAgent.SetDestination(GetNextPosition());
                    }
                }
                break;
            case Walker.MovementType.RANDOM:
                if (waitToReachDestination)
                {
                    if (CheckIfReachedDestination())
                    {
                        if (CheckIfReachedTimer())
                        {
                            myNavMeshAgent.SetDestination(GetRandomDestitation());
                        }
                    }
                }
                else
                {
                    if (CheckIfReachedTimer())
                    {
                        myNavMeshAgent.SetDestination(GetRandomDestitation());
                    }
                }
                break;
            case Walker.MovementType.FOLLOW:
                // The destination is set every frame so the agent keeps up with the followed
                // transform.
                myNavMeshAgent.SetDestination(GetFollowPosition());
                break;
        }
    }

    /// <summary>
    /// The index is stored as given; it must be valid for pathPositions when FOLLOW mode reads it.
    /// </summary>
    public void SetFollowTarget(int targetIndex) {
        currentFollowing = targetIndex;
    }

    /// <summary>
    /// Inverse of CheckIfReachedDestination: true while a path is pending, distance remains, or the
    /// agent still has velocity on a path.
    /// </summary>
    public bool IsMoving()
    {
        if (!myNavMeshAgent.pathPending)
        {
            if (myNavMeshAgent.remainingDistance <= myNavMeshAgent.stoppingDistance)
            {
                if (!myNavMeshAgent.hasPath || myNavMeshAgent.velocity.sqrMagnitude == 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    protected override void SetThisForSave(bool autoSave = false) {
        // The follow index is written only together with the interactable properties, so it
        // persists only when one of the two save flags is set.
        if (saveInteractableProperty || saveWaitToBeEnabledProperty) {
            SaveLoadManager.SetInteractableProperties(gameObject.name, interactable, waitToBeEnabled);
            SaveLoadManager.SetWalkerTarget(this.gameObject.name, currentFollowing);
        }                
    }
}
