/*
 * When the Player enters and Enabled_Veil is not saved, plays a sound and runs the
 * TriggerVillageExit dialogue action; this repeats on each entry until activated is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerVillageExit : MonoBehaviour
{
    
    public ParticleSystem smokeParticles;

    private bool activated;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player" && !activated)
        {
			if (!SaveLoadManager.GetBool("Enabled_Veil")) {
				AudioController.PlaySfx("cruzar_fumaca_sem_veu");
				LoadDialoguesXML.instance.DoAction("TriggerVillageExit");
            }
        }
    }

    /// <summary>
    /// Sets activated first so entries are ignored, stops the smoke and removes the collider. It
    /// then holds the player at speed 1 for 3 seconds and restores the saved speed. The
    /// hand-on-face pose lasts 2 seconds more, and 5 seconds later the particles and this object
    /// are destroyed.
    /// </summary>
    IEnumerator DismissFogRoutine()
    {
        activated = true;
        smokeParticles.Stop();
        Destroy(GetComponent<Collider>());
        float moveSpeed = PlayerControls.instance.maximumRunSpeed;
        PlayerControls.instance.maximumRunSpeed = 1f;
        PlayerControls.instance.SetAnimatorBool("HandOnFace", true);

        yield return new WaitForSeconds(3f);

        PlayerControls.instance.maximumRunSpeed = moveSpeed;

        yield return new WaitForSeconds(2f);

        PlayerControls.instance.SetAnimatorBool("HandOnFace", false);

        yield return new WaitForSeconds(5f);
        Destroy(smokeParticles);
        Destroy(this.gameObject); 
    }
}
