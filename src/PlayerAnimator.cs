/*
 * Extends NPCAnimator for the player. The single instance also saves whether the veil is active,
 * and after praying it loads at the current save spot instead of the saved position. EnableVeil
 * turns the veil on and also starts music and disables depth of field.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAnimator : NPCAnimator
{
    public static PlayerAnimator instance = null;

    [SerializeField] private GameObject m_veil;

    void Awake()
    {
        // Each Awake overwrites instance, so the last player to wake is the one referenced.
        instance = this;
    }

    protected override void SetThisForSave()
    {
        base.SetThisForSave();

        if(m_veil != null)
        {
            SaveLoadManager.SetBool("Enabled_Veil", m_veil.activeSelf);
        }
    }

    /// <summary>
    /// Unity calls this method instead of the base one, so base.OnEnable is needed to keep the NPC
    /// event subscriptions.
    /// </summary>
    private void OnEnable()
    {
        base.OnEnable();

        GameEvents.OnEnableVeil += EnableVeil;
    }

    private void OnDisable()
    {
        base.OnDisable();

        GameEvents.OnEnableVeil -= EnableVeil;
    }

    public bool HasVeil()
    {
        return m_veil.activeSelf;
    }

    private void EnableVeil()
    {
        if (m_veil != null)
        {
            m_veil.SetActive(true);

            AudioController.PlayMusic("dialogo", true);

            FindObjectOfType<UnityStandardAssets.ImageEffects.DepthOfField>().enabled = false;

            SteamArida.GotVeil();
        }
    }

    public override void LoadStuff()
    {
        if (SaveLoadManager.GetHasPrayed())
        {
            myState = SaveLoadManager.GetNPCAnimationState(myId);
            myAnim.SetInteger("state", myState);
            // Restores the animation state but takes position and full rotation from the current
            // save spot.
            transform.position = SaveSpot.currentSaveSpot.loadSpot.position;
            transform.rotation = SaveSpot.currentSaveSpot.transform.rotation;
        }
        else
        {
            base.LoadStuff();
        }

        // The veil is restored in both branches.
        if (m_veil != null)
        {
            m_veil.SetActive(SaveLoadManager.GetBool("Enabled_Veil"));
        }
    }

    public void SpawnAtLastSaveSpot()
    {
        // Places the player two units above the load point, then the ground placer sets the player
        // down.
        transform.position = SaveSpot.currentSaveSpot.loadSpot.position + new Vector3(0, 2, 0);
        transform.rotation = SaveSpot.currentSaveSpot.transform.rotation;

        PlayerControls.instance.utilsGroundPlacer.Place();
    }

    protected override void ExitEmotionStateMachine()
    {
        myAnim.SetInteger("state", 0);
        myAnim.SetTrigger("state_trigger");
        myAnim.SetBool("emotion", false);

        GameEvents.StopLookAtTargetOnDialogue(name);
    }
}
