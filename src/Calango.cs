/*
 * Walk lets this Walker wander to destinations from GetRantomDestitation, and once the player
 * comes within distanceToStartFleeing it picks a new one at once with reset timers; canFlee blocks
 * another such jump until the inherited timer passes one second or a new destination is set.
 */
using UnityEngine;

public class Calango : Walker
{
    public Transform player;

    bool canFlee = true;

    public float distanceToStartFleeing = 1f;

    protected override void Walk()
    {
        if (Vector3.Distance(transform.position, player.position) <= distanceToStartFleeing && canFlee)
        {
            Flee();
            canFlee = false;
        }

        if (CheckIfReachedDestination() && CheckIfReachedTimer())
        {
            myNavMeshAgent.SetDestination(GetRantomDestitation());
            canFlee = true;
        }

        if (timer > 1f)
        {
            canFlee = true;
        }
    }

    void Flee()
    {
        ResetTimer();
        ResetTimerLimit();
        myNavMeshAgent.SetDestination(GetRantomDestitation());
    }
}
