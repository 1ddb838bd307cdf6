/*
 * Fills a trough so its linked cow starts feeding, and saves the filled flag under the parent
 * object's name. Action 9 locks the player and fades the screen to black. The next
 * GameEvents.OnFadeEnded runs Feed, which shows the feed and fades back in; half a second later
 * the cow starts feeding. GameEvents.OnEndedMilkProduction for targetCow empties the trough and
 * makes it usable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cocho : InteractableITEM
{
    public Cow targetCow;
    public Transform tamp;
    public bool isFilled = false;
    int steps = 0;
    [SerializeField] private Collider m_collider;
    public float timeFeeding = 3f;

    [SerializeField] private int m_waitCowFeedbackIndex = 45;

    private void Start()
    {
        // Saved state is loaded only for a continued game; a new game keeps the inspector
        // defaults.
        if (!SaveLoadManager.IsCurrentGameNew()) Load();
    }

    protected override void Load()
    {
        base.Load();

        // The key is the parent's name, so two troughs under parents with the same name share one
        // flag.
        isFilled = SaveLoadManager.GetBool(transform.parent.gameObject.name);

        if (isFilled)
        {
            tamp.gameObject.SetActive(true);

            targetCow.PlayEatingAnim();

            targetCow.StartFeeding();
        }
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        base.SetThisForSave(autoSave);
        SaveLoadManager.SetBool(transform.parent.gameObject.name, isFilled);
    }

    public override void Interact(int index)
    {
        if (index != 9)
        {
            return;
        }

        if (IsAvailable())
        {
            FillCocho();

            if (particlesOnInteracting != string.Empty)
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
        }
        else
        {
            DialogueSystem.instance.SayFeedback(GetFeedbackText(), string.Empty, false);
        }
    }

    public override int GetEnabledInteraction()
    {
        int sampleIndex = base.GetEnabledInteraction();

        if (available)
        {
            // Order matters here: a filled trough reports Unititled before the appetite check
            // runs, so CowDontHasAppetite appears only for an empty trough.
            if (isFilled)
            {
                available = false;
                typeUnavailability = UnabilityReason.Unititled;
            }
            else if (!targetCow.TemManicoba()) //VACA NÃO TÁ COM APPETITE
            {
                available = false;
                typeUnavailability = UnabilityReason.CowDontHasAppetite;
            }
        }

        NewInteractionUI.instance.EnableWithColor(available);

        return sampleIndex;
    }

    public void FillCocho()
    {
        // A filled trough ignores the call, so FillCocho fills only once per feeding cycle.
        if (!isFilled)
        {
            ChangeState();
        }
    }

    public override void ChangeState()
    {
        PlayerControls.instance.SetControlOnOff(false);

        GameManager.instance.SetState(GameManager.States.DoingAction);

        InteractBox.instance.DeselectCurrent();

        SetCurrentInteracing(true);

        //INICIAR ANIMAÇÃO
        EffectsManager.instance.FadeScreen(1f, 0.5f);
    }

    //SET ACTIONS ON INTERFACE
    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.FEED_COW);
    }

    void Feed(int nada = 0)
    {
        // Feed ignores its fade value and reacts to any fade end. steps stays at 1 until
        // EnableCocho resets it, so later fade ends in the same cycle do nothing.
        if (currentInteracting && steps == 0)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.FEED_COW, null);

            tamp.gameObject.SetActive(true);

            isFilled = true;

            //FECHAR TELA E INICIAR ANIMAÇÃO
            EffectsManager.instance.FadeScreen(0f, 0.5f);

            StartCoroutine("WaitStartFeeding");

            //PLAY COW ANIM
            targetCow.PlayEatingAnim();

            steps++;
        }
    }

    IEnumerator WaitStartFeeding()
    {
        // The half-second wait matches the 0.5-second fade back in started by Feed, so the quest
        // trigger and feedback come after that fade.
        yield return new WaitForSeconds(0.5f);

        GameEvents.SendQuestTrigger("Cocho");

        SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.COW, targetCow.transform.position, null);

        //PLAY COW ANIM
        targetCow.StartFeeding();

        DialogueSystem.instance.SayFeedback(LoadInteractionsXML.instance.GetTranslatedFeedback(m_waitCowFeedbackIndex), string.Empty, false);
    }

    void EnableCocho(Cow cow)
    {
        // Production endings from other cows are ignored, and null is rejected before the
        // comparison.
        if (cow != null && cow == targetCow)
        {
            SetInteractable(true);

            isFilled = false;

            tamp.gameObject.SetActive(false);

            //PLAY COW ANIM
            targetCow.PlayIdleAnim();

            steps = 0;

            InteractBox.instance.RefreshInteractionUI(0, 0, false);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnFadeEnded += Feed;
        GameEvents.OnEndedMilkProduction += EnableCocho;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnFadeEnded -= Feed;
        GameEvents.OnEndedMilkProduction -= EnableCocho;
    }
}
