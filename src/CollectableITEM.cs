/*
 * Holds a stock of one inventory item in the world, hands it out in portions, and fades away once
 * empty so it can later be respawned. Init either restores the saved quantity and consumed flag
 * through Load or rolls a fresh stock through Fill. Interact(0) only starts the player's action
 * animation. The items reach the Inventory later, when GameEvents.OnCollectedItem fires for this
 * object while it is being interacted with and CollectMe runs. When the stock reaches zero, Vanish
 * calls Consume, which arms a delay. Update then fades the material's "_Transparency" each frame
 * until Disable hides the renderers, and Respawn undoes this through Fill and Enable.
 */
#region

using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion


public class CollectableITEM : InteractableITEM, IRespawnable
{

    #region Auxiliar Variables

    /// <summary>
    /// Master switch for PlayFxOnCollect; the audio fields below only choose which sound plays when
    /// it is on.
    /// </summary>
    public bool playFxOnCollect;
    public bool fxIsRandom;
    public SoundManager.FxIndexes fxIndex;
    public SoundManager.RandomFxIndexes fxRadomIndex;
    public string audioName;
    /// <summary>
    /// Only applied on the AudioController path, which is taken when audioName is non-empty.
    /// </summary>
    [Range(0f, 5f)]
    public float audioVolumeMultiplier = 1;
    /// <summary>
    /// Particle name played by Collect; an empty string plays nothing.
    /// </summary>
    public string particlesOnCollecting = string.Empty;

    public float diffY = 1;
    public float moveDuration = 0.3f;
    public float scaleDuration = 0.3f;
    public bool doScale = true;

    public string flagCollected = string.Empty;
    /// <summary>
    /// When set, Fill draws total from minAmount to maxAmount inclusive.
    /// </summary>
    public bool amountIsRandom;
    public bool collectedRandom;
    /// <summary>
    /// When set, amountCollected is copied from total, so a single collect takes the whole stock.
    /// </summary>
    public bool collectAllAtOnce;
    public bool hideAfterCollected;
    /// <summary>
    /// Infinite items never lose stock in Collect and never reach Vanish.
    /// </summary>
    public bool isInfinity;
    public int itemId;
    public int minAmount;
    public int maxAmount;
    public int minCollectAmount;
    public int maxCollectAmount;
    /// <summary>
    /// GetEnabledInteraction marks the item unavailable when the inventory has fewer empty slots
    /// than this.
    /// </summary>
    public int requiredEmptySlots = 1;
    /// <summary>
    /// Portion handed out per collect; CollectMe caps it at the remaining total.
    /// </summary>
    public int amountCollected;
    public List<Collider> defaultColliders;
    public float scaleAmount;
    protected Tween tween;
    public Transform rootTransform;
    public bool respawn;
    /// <summary>
    /// Set by Consume and cleared by Respawn; saved as 1 or 0 and returned by CanRespawn.
    /// </summary>
    public bool consumed;
    /// <summary>
    /// Area key passed to RespawnManager.AttachToArea, used only when respawn is set.
    /// </summary>
    public string AreaID;
    public List<GameObject> starParticle;
    #endregion

    #region Delay And Fade

    /// <summary>
    /// Starting value of the countdown. It is decreased by deltaTime * fadeSpeed, so the real wait
    /// is delayToDisappear / fadeSpeed seconds, e.g. 1 / 2 = 0.5 s.
    /// </summary>
    [SerializeField] private float delayToDisappear = 1f;
    /// <summary>
    /// Written to every renderer's "_Transparency" each frame, so changing this field alone changes
    /// the look.
    /// </summary>
    [SerializeField] protected float opacity = 1f;
    [SerializeField] protected float fadeSpeed = 2f;
    /// <summary>
    /// startToDelay and fadingOut are two phases that run in order: first the countdown, then the
    /// fade.
    /// </summary>
    private bool startToDelay = false;
    private float delayLeft;
    protected bool fadingOut = false;
    #endregion

    public CollectableITEM GetCollectableITEMRef()
    {
        return this;
    }

    protected override void Setup()
    {
        base.Setup();
        // Registration happens in Setup, so the respawn and AreaID fields must be set before Setup
        // runs.
        if (respawn)
        {
            RespawnManager.Instance.AttachToArea(this, AreaID);
        }
    }

    public override void WaitToBeEnabled(bool value)
    {
        base.WaitToBeEnabled(value);

        // Persists both flags after the base call has changed them, so the saved values match the
        // live ones.
        SaveLoadManager.SetInteractableProperties(name, interactable, waitToBeEnabled);
    }

    public override void SetInteractable(bool canInteract)
    {
        base.SetInteractable(canInteract);

        SaveLoadManager.SetInteractableProperties(name, interactable, waitToBeEnabled);
    }


    #region Collectable

    protected override bool HasCreateData()
    {
        // Both the quantity record and the spawn record must exist; if either is missing, Init
        // fills fresh values instead of loading.
        return SaveLoadManager.CheckCollectableDataWasCreated(name) &&
               SaveLoadManager.CheckCollectableSpawnDataWasCreated(name);
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        base.SetThisForSave(autoSave);
        SaveLoadManager.SetCollectableQuantity(name, total);
        // The consumed flag is stored as an int, 1 for consumed and 0 otherwise, and Load reads it
        // back the same way.
        SaveLoadManager.SetRespawnableStatus(this.name, consumed ? 1 : 0);
    }

    protected override void Load()
    {
        base.Load();
        consumed = (SaveLoadManager.GetRespawnableStatus(this.name) == 1) ? true : false;
        total = SaveLoadManager.GetCollectableQuantity(name);
        // This method does not read amountCollected from the save, so for collect-all items it is
        // re-synced to the loaded total.
        if (collectAllAtOnce)
        {
            amountCollected = total;
        }
        
        if (consumed)
        {
            // Restores the hidden, non-interactable state by running the normal fade path again.
            Consume();
        }
    }

    #endregion

    #region Filling

    protected virtual void Fill()
    {
        // The total is chosen first so that the collectAllAtOnce branch below copies the final
        // value. int Random.Range excludes its upper bound, hence the +1: with minAmount 2 and
        // maxAmount 4 the result is 2, 3 or 4. If neither branch applies, total keeps its current
        // value.
        if (amountIsRandom)
        {
            total = Random.Range(minAmount, maxAmount + 1);
        }
        else if (originalTotal != 0)
        {
            total = originalTotal;
        }
        // If neither flag is set, amountCollected keeps whatever value it already had.
        if (collectAllAtOnce)
        {
            amountCollected = total;
        }
        else if (collectedRandom)
        {
            amountCollected = Random.Range(minCollectAmount, maxCollectAmount + 1);
        }

        // Records the full stock as filled.
        maxTotal = total;
    }

    #endregion

    #region Init

    protected override void Init()
    {
        base.Init();
        // Saved data wins over a fresh Fill, so a restored item keeps its remaining quantity.
        if (HasCreateData())
        {
            Load();
        }
        else
        {
            Fill();
        }
    }

    #endregion

    #region Collect

    public virtual void CollectMe(int index = 0)
    {
        if (!isInfinity)
        {

            // dif is clamped to zero or below, so the amount collected is min(amountCollected,
            // total). With total 3 and amountCollected 5, dif is -2 and 3 items are collected.
            // With total 5 and amountCollected 2, dif is clamped to 0 and 2 are collected.
            var dif = total - amountCollected;
            if (dif > 0)
            {
                dif = 0;
            }

            Collect(amountCollected + dif, index);

            // Only an emptied stock vanishes; a partial collect leaves the item usable.
            if (total == 0)
            {
                Vanish();
            }
        }
        else
        {
            // The infinite path hands out the full portion and leaves total unchanged.
            Collect(amountCollected, index);
        }
        PlayFxOnCollect();
        // Refreshes the prompt so the new stock and availability show at once.
        InteractBox.instance.Refresh();
        InteractBox.instance.RefreshInteractionUI();
    }

    private void Vanish()
    {
        // The item is removed from InteractBox before Consume starts the fade, so the prompt no
        // longer targets the item while it fades.
        SetInteractable(false);
        InteractBox.instance.Clear(this);
        Consume();
    }

    private void Update()
    {
        // Runs every frame, not only while fading, so opacity changes made by Enable and Disable
        // also take effect.
        ChangeMaterialOpacity();
        if (startToDelay)
        {
            DelayTime();
        }
        if (fadingOut)
        {
            FadeOut();
        }
    }

    private void DelayTime()
    {
        // Uses fadeSpeed instead of raw seconds, so the same speed scales both the delay and the
        // fade.
        delayLeft -= Time.deltaTime * fadeSpeed;
        if (delayLeft <= 0)
        {
            delayLeft = 0;
            startToDelay = false;
            fadingOut = true;
        }
    }

    private void FadeOut()
    {
        ChangeMaterialOpacity();
        // With fadeSpeed 2, opacity goes from 1 to 0 in 0.5 s, and then Disable hides the object.
        opacity -= Time.deltaTime * fadeSpeed;
        if (opacity <= 0)
        {
            opacity = 0;
            fadingOut = false;
            Disable();
        }
    }

    private void ChangeMaterialOpacity()
    {
        // m_propBlock is indexed in step with renderers, so it needs at least renderers.Count
        // entries.
        for (int i = 0; i < renderers.Count; i++)
        {
            // Renderers are re-enabled above 0.1 opacity but never disabled here; only Disable
            // turns them off.
            if (opacity > 0.1f)
            {
                renderers[i].enabled = true;
            }

            // The block is read before it is written, so other properties already set in it are
            // kept.
            renderers[i].GetPropertyBlock(m_propBlock[i]);
            m_propBlock[i].SetFloat("_Transparency", opacity);
            renderers[i].SetPropertyBlock(m_propBlock[i]);
        }
    }

    protected void Collect(int pAmount, int index)
    {
        // The particles play even when nothing is added.
        if (particlesOnCollecting != string.Empty)
        {
            ParticlesPlayer.instance.PlayParticle(particlesOnCollecting, transform.position);
        }
        if (pAmount > 0)
        {
            // Tool wear is applied once per collect call, whatever the amount.
            Inventory.AddItem(itemId, pAmount);
            if (requiredTool != EquipsManager.Equipments.NONE)
            {
                EquipsManager.instance.DecreaseLifetime(requiredTool);
            }

            if (!isInfinity)
            {
                total -= pAmount;
                // Clamped so the stock never goes below zero.
                if (total < 0)
                {
                    total = 0;
                }
            }
        }
    }

    protected virtual void Disable()
    {
        // Resets the scale so a later Enable starts from the normal size.
        rootTransform.localScale = Vector3.one;
        starParticle.ForEach(p => { p.SetActive(false); });
        foreach (var r in renderers)
        {
            r.enabled = false;
        }
        // Setting opacity to 0 keeps ChangeMaterialOpacity from turning the renderers back on.
        opacity = 0;
        ChangeMaterialOpacity();
    }

    protected virtual void Enable()
    {
        rootTransform.localScale = Vector3.one;
        starParticle.ForEach(p => { p.SetActive(true); });
        // Goes through the override, so the restored interactable flag is also saved.
        SetInteractable(true);
        foreach (var r in renderers)
        {
            r.enabled = true;
        }
        opacity = 1;
        ChangeMaterialOpacity();
    }

    #endregion

    #region Setters

    protected void SetTotal(int quant)
    {
        // Neither SetTotal nor Add clamps the value or updates maxTotal.
        total = quant;
    }

    #endregion

    #region Add

    protected void Add(int quant)
    {
        total += quant;
    }

    #endregion

    #region  Getters

    public int GetTotal()
    {
        return total;
    }

    public void SetItemID(int newID)
    {
        itemId = newID;
    }

    #endregion

    #region Interactions

    public override void Interact(int action)
    {
        // The action is stored in index before the switch; only action 0 is handled.
        index = action;
        switch (action)
        {
            case 0:
                if (IsAvailable())
                {
                    if (particlesOnInteracting != string.Empty)
                    {
                        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                    }

                    // This only starts the animation; the stock moves later, in
                    // ListenCollectEvent.
                    GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);
                }
                else
                {
                    // Unavailable items explain themselves through a feedback line instead of
                    // acting.
                    DialogueSystem.instance.SayFeedback(GetFeedbackText());
                }

                break;
            default:
                break;
        }
    }

    public override int GetEnabledInteraction()
    {
        var i = base.GetEnabledInteraction();
        // The base result is returned unchanged, but available can be lowered here. The slot check
        // runs first, so a full inventory reports typeUnavailability 1 even when the stock is also
        // empty.
        if (available)
        {
            if (Inventory.CountEmptySlots() < requiredEmptySlots)
            {
                available = false;
                typeUnavailability = 1;
            }
            else if (total <= 0)
            {
                available = false;
                typeUnavailability = 0;
            }
        }

        NewInteractionUI.instance.EnableWithColor(available);
        return i;
    }

    public override void SetInteractionAction()
    {
        // Knife and machete items get fixed icons 0 and 1; every other tool uses the base icon.
        if(requiredTool == EquipsManager.Equipments.Knife)
        {
            NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 0);
        }
        else if (requiredTool == EquipsManager.Equipments.Machete)
        {
            NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 1);
        }
        else
        {
            base.SetInteractionAction();
        }
    }

    #endregion

    #region Enable and Disable Delegates

    protected override void OnEnable()
    {
        base.OnEnable();
        // OnEnable and OnDisable subscribe and unsubscribe as a pair, so a re-enabled object never
        // handles the event twice.
        GameEvents.OnCollectedItem += ListenCollectEvent;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnCollectedItem -= ListenCollectEvent;
    }

    #endregion

    #region Listeners

    protected virtual void ListenCollectEvent(InteractableITEM item)
    {
        // The event is broadcast to every collectable, so only the object being interacted with
        // and named by the event collects.
        if (currentInteracting && item == this)
        {
            CollectMe();
        }
    }

    #endregion

    #region Audio
    /// <summary>
    /// Do a sfx. According to bool fxIsRandom, a fx will be chosen randomly to play, or one specific.
    /// </summary>
    protected void PlayFxOnCollect()
    {
        if (playFxOnCollect)
        {
            // A non-empty audioName takes priority over both SoundManager options.
            if (audioName != string.Empty)
            {
                AudioController.PlaySfx(audioName, transform.position, audioVolumeMultiplier);
            }
            else if (fxIsRandom)
            {
                SoundManager.instance.PlayRandom(fxRadomIndex, transform.position);
            }
            else
            {
                SoundManager.instance.PlaySFX(fxIndex, transform.position);
            }
        }
    }

    #endregion

    #region Respawn

    public virtual void Respawn()
    {
        consumed = false;
        // Fill runs before Enable, so the item reappears with a fresh stock.
        Fill();
        Enable();
    }

    public virtual void Consume()
    {
        consumed = true;
        // The fade starts before the item is made non-interactable.
        StartFade();
        SetInteractable(false);
    }

    public virtual void StartFade()
    {
        // Restarts the countdown from the full delay, even if a fade is already under way.
        delayLeft = delayToDisappear;
        startToDelay = true;
    }

    public virtual bool CanRespawn()
    {
        return consumed;
    }
    #endregion
}
