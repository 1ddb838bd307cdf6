/*
 * Each physics step places this object beside and ahead of the player along the main camera's
 * right and forward axes, scaled by shiftDisplacement and distance, then adds a fixed world
 * offset.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour {

    public Transform player;
    public Vector3 offset;
    public float distance;
    Camera mainCamera;
    public float shiftDisplacement = 1f;

    // Use this for initialization
    void Awake () {
        mainCamera = Camera.main;
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        Vector3 displacement = player.position + mainCamera.transform.right * shiftDisplacement + mainCamera.transform.forward * distance;

        transform.position = displacement + offset;
    }
}
