/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class CloseDialogue : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
