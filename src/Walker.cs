using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Walker: MonoBehaviour {
	public enum MovementType { RANDOM, PATH, PATH_BY_TIMER, FOLLOW };
	public MovementType movementType;
	public List<Transform> pathPositions;
	public NavMeshAgent myNavMeshAgent;
	public Animation myAnim;
	public string idleAnimation, walkAnimation, runAnimation;

	public float runThreshold = 1;
	public float minimumTimeToMove = 4,maximumTimeTorMove = 8;
	public bool waitForTimer = true;
	public bool waitToReachDestination = true; // if this is set to false the walker is going to move to a new position when the time reachs even if it is walking to a position
	public bool canRepeatPosition = true;

	protected float timer; 
	private float timerLimit;
	private int lastRandomPosition = -1;
	private bool timerCanCount = true;
	public bool ableToMove= true;
	private int currentPathPosition;

	public bool followCustomOrder;
	public int[] customOrder;
	
	private int currentFollowing;

	void Start () {
		Load();
		if (myNavMeshAgent == null) {
			myNavMeshAgent = GetComponent<NavMeshAgent>();
		}
		// first time we will choose random time
		timerLimit = UnityEngine.Random.Range(minimumTimeToMove,maximumTimeTorMove);

	}

	private void OnEnable() {
		GameEvents.OnSetSaveData += SetThisForSave;
	}

	private void OnDisable() {
		GameEvents.OnSetSaveData -= SetThisForSave;
	}

	private void SetThisForSave(bool autosave){
        SaveLoadManager.SetWalkerTarget(gameObject.name, currentFollowing);
    }

    protected void Load(){
        int loadedCurrentFollowing = SaveLoadManager.GetWalkerTarget(gameObject.name);
        SetFollowTarget(loadedCurrentFollowing);
    }

	void Update(){
		if(ableToMove)Walk();
		ManageAnimations();
	}

    // call this to verify if it has waited a time in idle/timer to start walking 
	protected bool CheckIfReachedTimer(){
		if(timerCanCount){ 
			timer += Time.deltaTime;
			if(timer > timerLimit){
				ResetTimer();
				ResetTimerLimit();
				return true;
			}
		}
		return false;
	}

	protected void ResetTimer(){
		timer = 0;
	}

	protected void ResetTimerLimit(){
		timerLimit = UnityEngine.Random.Range(minimumTimeToMove,maximumTimeTorMove);
	}

	// to know if the current positon (goal of the path) is the same as the position that the walker is. 
	protected bool CheckIfReachedDestination(){
		if (!myNavMeshAgent.pathPending){
			if (myNavMeshAgent.remainingDistance <= myNavMeshAgent.stoppingDistance){
				if (!myNavMeshAgent.hasPath || myNavMeshAgent.velocity.sqrMagnitude == 0f){
					return true;
				}
			}
		}
		return false;
	}

	// get a random destination position from the path
	protected Vector3 GetRantomDestitation()
	{
		if(canRepeatPosition){
			return pathPositions[UnityEngine.Random.Range(0,pathPositions.Count)].position;
		}
		// If we can't repeat the position this code will check if the lastRandomPosition is different then we choose a new random list. 
		if(lastRandomPosition == -1){
			lastRandomPosition = UnityEngine.Random.Range(0,pathPositions.Count);
		}
		else{
			List<int> randomListSemRepetir = new List<int>();
			for(int i=0; i< pathPositions.Count;i++){
				randomListSemRepetir.Add(i);
			}
			randomListSemRepetir.Remove(lastRandomPosition);
			int nextIndex = UnityEngine.Random.Range(0,randomListSemRepetir.Count);
			lastRandomPosition = randomListSemRepetir[nextIndex];
		}
		return pathPositions[lastRandomPosition].position;
	}

	// get next position from the path, waiting to reach the position end to the next if waitToReachDestination == true 
	protected Vector3 GetNextPosition()
	{
	    if(followCustomOrder && customOrder != null && customOrder.Length > 0){
	        int pos = (currentPathPosition < customOrder.Length) ? currentPathPosition : 0;
	        currentPathPosition++;
		    if(currentPathPosition > customOrder.Length-1){
    			currentPathPosition = 0;
			}
			return pathPositions[customOrder[pos]].position;
	    }else{
    		int pos = (currentPathPosition < pathPositions.Count) ? currentPathPosition : 0;
    		currentPathPosition++;
    		if(currentPathPosition > pathPositions.Count-1){
    			currentPathPosition = 0;
    		}
    		return pathPositions[pos].position;
	    }
	}
	
	protected Vector3 GetFollowPosition(){
	    return pathPositions[currentFollowing].position;
	}

	// this is called in the Update. It gets the next position to move from the path considering the movement type and the timer
	protected virtual void Walk(){
		switch(movementType){
			case MovementType.PATH: 
			if(CheckIfReachedDestination()){
				myNavMeshAgent.SetDestination(GetNextPosition());
			}
			break;
			case MovementType.PATH_BY_TIMER: 
			if(waitToReachDestination){
				if(CheckIfReachedDestination() && CheckIfReachedTimer() ) {
					myNavMeshAgent.SetDestination(GetNextPosition());
				}
			}else{
				if(CheckIfReachedTimer()){
					myNavMeshAgent.SetDestination(GetNextPosition());
				}
			}
			break;
			case MovementType.RANDOM: 
			if(waitToReachDestination){
				if(CheckIfReachedDestination() && CheckIfReachedTimer() ) {
					myNavMeshAgent.SetDestination(GetRantomDestitation());
				}
			}else{
				if(CheckIfReachedTimer()){
					myNavMeshAgent.SetDestination(GetRantomDestitation());
				}
			}
			break;
			case MovementType.FOLLOW:
			myNavMeshAgent.SetDestination(GetFollowPosition());
			break;
			default:break;
		}
	}
	
	public void SetFollowTarget(int targetIndex){
	    currentFollowing = targetIndex;
        SetThisForSave(false);
	}
	
	// returns if the walker is moving 
	public bool IsMoving(){
		if (myNavMeshAgent.hasPath){
			if(myNavMeshAgent.velocity.sqrMagnitude > 0f)
				return true;
		}
		return false;
	}

	// update the walker animation. If you want to set a rotation for him you have to override this function to add an animation
	protected virtual void ManageAnimations(){
		if(IsMoving()){
			if(myNavMeshAgent.velocity.sqrMagnitude > runThreshold){
				myAnim.CrossFade(runAnimation);
			}else{
				myAnim.CrossFade(walkAnimation);
			}
		}else{
			myAnim.CrossFade(idleAnimation);
		}
	}
}
