/*
 * Each time a Player-tagged collider enters, it starts the final cutscene and deactivates the
 * LastQuestPoemUI object.
 */
using UnityEngine;

public class TriggerFogFinal : MonoBehaviour
{
	private bool _doTrigger = true;

	private void OnTriggerEnter(Collider coll)
	{
	 	if(coll.gameObject.tag == "Player")
	 	{
	 		StartScript();
	 	}
	}


	private void StartScript()
	{
		Debug.Log("trigou a parada da fog final");
		FindObjectOfType<NewCutscenesManager>().CallFinalCutscene();
		FindObjectOfType<LastQuestPoemUI>().gameObject.SetActive(false);
	}

	public void DisaleBlock()
	{
		_doTrigger = false;
	}
}
