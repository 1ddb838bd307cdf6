/*
 * Handles a banner that opens through a player action. Interact plays the interaction particles
 * and a sound named after standardID, then starts the default action facing directionToLook or,
 * without one, this object. Every subscribed instance hears the end of any action, but only the
 * one currently being interacted with calls OpenText. OpenText makes the banner non-interactable,
 * stops its particles, lifts the road block, hides the hand-on-face trigger, reveals its poem
 * phrase, clears the interact box, sends a quest trigger and adds to the opened-standards count.
 */
using UnityEngine;

public class StandardInteractable : InteractableITEM
{
    public int standardID;
    public int phraseID;
    public Collider roadBlock;
    public ParticleSystem particle;
    public Transform positionParticleBlock;
    public ParticleSystem particleInStandard;
    public Transform directionToLook;
    public GameObject AnimatorTriggerHandOnFace;

    private bool isOpen;

    protected override void OnEnable()
    {
        base.OnEnable();
	    GameEvents.OnEndAction += OnEndActionListener;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnEndAction -= OnEndActionListener;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public override void Interact(int action)
    {
        if (particlesOnInteracting != string.Empty)
        {
            ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, positionParticleBlock.position);
        }

        // For example, standardID 3 plays the effect keyed "estandarte_3".
        AudioController.PlaySfx("estandarte_" + standardID, new Vector3());

        if (directionToLook != null)
        {
            GameEvents.DoAction(defaultAnimation, directionToLook);
        }
        else
        {
            GameEvents.DoAction(defaultAnimation, transform);
        }
        Debug.Log("consertar a action do standard");
    }

    protected override void SetThisForSave(bool autoSave = false)
    {

    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 10);
    }

    void LoadStuff()
    {

    }

	void OnEndActionListener(PlayerControls.ActionType action)
    {
	    if (currentInteracting)
		    OpenText();
    }

    void OpenText(bool animate = true)
    {
        isOpen = true;
        SetInteractable(false);

        if (particle != null)
        {
            particle.Stop();
        }
        if (particleInStandard != null)
        {
            particleInStandard.Stop();
        }
        if (roadBlock != null)
        {
            roadBlock.enabled = false;
        }

        if(AnimatorTriggerHandOnFace != null)
        {
            AnimatorTriggerHandOnFace.SetActive(false); 
        }

        LastQuestPoemUI.EnablePhrase(phraseID, animate);
        InteractBox.instance.Clear(this);

        // With standardID 3 the quest trigger is "standard3".
        GameEvents.SendQuestTrigger("standard" + standardID);

        // animate is passed on as the cinematic trigger, so the cutscene plays only for animated
        // openings.
        QuestFinalCinematicTrigger.Instance.AddOpenStandardCount(animate);
    }
}
