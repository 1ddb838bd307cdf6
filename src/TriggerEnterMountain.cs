/*
 * Reacts the first time the player enters this trigger while the saved Enabled_Veil flag is set.
 * It stops the smoke particles, slows the player and plays a hand-on-face pose, then removes
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerEnterMountain : MonoBehaviour
{
	public ParticleSystem smokeParticles;
	public GameObject AnimatorTriggerHandOnFace;
	private bool activated;

	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player" && !activated && SaveLoadManager.GetBool("Enabled_Veil"))
		{
			StartCoroutine(DismissFogRoutine());
		}
	}

	private IEnumerator DismissFogRoutine()
	{		
		activated = true;
		smokeParticles.Stop();

		// Removing the collider, together with the activated flag, stops a second entry from
		// restarting the routine.
		Destroy(GetComponent<Collider>());
		if (AnimatorTriggerHandOnFace != null)
		{
			AnimatorTriggerHandOnFace.SetActive(false);
		}		

		float moveSpeed = PlayerControls.instance.maximumRunSpeed;

		PlayerControls.instance.maximumRunSpeed = 1;
		PlayerControls.instance.SetAnimatorBool("HandOnFace", true);
		// Speed comes back after 3 seconds, the pose is cleared 2 seconds later, and everything is
		// destroyed after another 5.
		yield return new WaitForSeconds(3);
		PlayerControls.instance.maximumRunSpeed = moveSpeed;
		yield return new WaitForSeconds(2);
		PlayerControls.instance.SetAnimatorBool("HandOnFace", false);
		yield return new WaitForSeconds(5);

		Destroy(smokeParticles);
		Destroy(gameObject);
	}
}
