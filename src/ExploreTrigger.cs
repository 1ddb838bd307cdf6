/*
 * Reports the player reaching an area, either by horizontal distance checked every frame or by
 * entering a trigger collider. Trigger entries for locations parse areaName as an int place id for
 * GameEvents.TriggerPlace; other entries send areaName as a quest trigger.
 */
using UnityEngine;

public class ExploreTrigger : MonoBehaviour
{
    public string areaName;
    public bool isByDistance;
    public float distance;

    private Transform player;

    public bool isLocation;
    public bool isByTrigger;

	// Use this for initialization
	void Start () {
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isByDistance)
        {
            // Height is ignored by moving the player onto this object's y. With this object at
            // (0,5,0) and the player at (3,0,4), the distance is 5.
            float currentDistance = Vector3.Distance(transform.position, new Vector3(player.position.x, transform.position.y, player.position.z));
            if (currentDistance < distance)
            {
                Debug.Log("is in area: " + areaName + " " + currentDistance);
                // Distance mode never reports locations, and it sends the quest trigger on every
                // frame the player is inside.
                if (!isLocation)
                {
                    GameEvents.SendQuestTrigger(areaName);
                }
            }
        }

	}

    private void OnTriggerEnter(Collider other)
    {
        if(isByTrigger && other.tag == "Player")
        {
            Debug.Log("entered area");
            // int.Parse throws a FormatException if areaName is not an integer.
            if (isLocation)
                GameEvents.TriggerPlace(int.Parse(areaName), false);
            else
                GameEvents.SendQuestTrigger(areaName);
        }
    }
}
