/*
 * Opens a basket after repeated shaking and releases a treasure; its CanastraInfo is saved by
 * GameObject name. Each Interact starts the default action while shakes remain. Every
 * GameEvents.OnCollectedItem during the interaction counts one shake. The last shake plays a tween
 * and then chains EndShake, StartCollecting and CollectCanastra through timed Invoke calls, which
 * play the open animation, run the collect action and enable treasureID. Save data is written
 * whenever GameEvents.OnSetSaveData fires.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.Playables;
using XNode;

public class Canastra : InteractableITEM
{
  [SerializeField] private CanastraInfo info;
  [SerializeField] private Animator myAnimator;
  public ParticleSystem puff;
  [SerializeField] private int interactionsToOpen = 3;
  [SerializeField] private float puffDuration = 0.5f;
  public int treasureID = 0;
  public SoundManager.FxIndexes openningSound;
  float waitUI = 1f;

  private void Start()
  {
    // Setup part that comes from base interactable item.

    Setup();

    // Setup part that comes from base interactable item.

    if (HasCreateData())
    {
      Load();
    }
    else
    {
      SetThisForSave();
    }

    // Animator state 2 is the same open state that EndShake sets, so a reloaded open basket
    // appears already open.
    if (info.isOpen)
    {
      myAnimator.SetInteger("state", 2);
    }

    InitMaterialPropertyBlock();
  }

  public void Empty()
  {
    info.isCollected = true;
  }

  private void Shake(InteractableITEM item)
  {
    if (currentInteracting)
    {
      // With interactionsToOpen at 3, counts 0 and 1 advance to 1 and 2, and the event that
      // arrives at count 2 opens the basket. So the third event opens it, and the count stays at
      // 2.
      if (info.amountInteractions < interactionsToOpen - 1)
      {
        info.amountInteractions++;

        NewInteractionUI.instance.ShowActions();
      }
      else
      {
        // Clears the selection and hides the action prompt before the shake tween and the delayed
        // opening run.
        InteractBox.instance.Clear(this);
        NewInteractionUI.instance.HideActions();
        transform.DOShakePosition(0.25f, 0.05f, 10, 90, false, true).SetEase(Ease.InOutQuad).OnComplete(EndShake);
      }
    }
  }

  private void Open()
  {
    currentInteracting = false;
    SetInteractable(false);
    info.isOpen = true;
    info.isCollected = true;
  }

  #region Animations

  private void EndShake()
  {
    AudioController.PlaySfx("canastra", transform.position, 1f);

    //ANIMATION TRIGGER SOMETHING
    myAnimator.SetInteger("state", 2);
    puff.Play();

    // Invoke uses method names, so StartCollecting and CollectCanastra must keep these names. The
    // puff plays for puffDuration seconds before collecting starts, and waitUI more seconds pass
    // before the treasure is enabled.
    Invoke("StartCollecting", puffDuration);
  }

  private void StartCollecting()
  {
    GameEvents.DoAction(
        PlayerControls.ActionType.ACTION_COLLECT_CANASTRA,
        null,
        GameManager.States.DoingAction
      );

    Invoke("CollectCanastra", waitUI);
  }

  private void CollectCanastra()
  {
    Debug.Log("CollectCanastra " + treasureID);
    //ACTIVATE COLLECTABLE
    GameEvents.EnableCollectableTreasure(treasureID, true);

    Open();

    SteamArida.AddKnifeUse("CANASTRA");
  }

  #endregion



  //CONTROLS INTERACTION

  protected override void Load()
  {
    base.Load();
    info = SaveLoadManager.GetCanastraData(gameObject.name);
  }

  protected override bool HasCreateData()
  {
    return SaveLoadManager.CheckCanastraDataWasCreated(gameObject.name);
  }

  protected override void SetThisForSave(bool autoSave = false)
  {
    base.SetThisForSave(autoSave);
    SaveLoadManager.SetCanastraData(gameObject.name, info);
  }

  public override void Interact(int action)
  {
    if (IsAvailable())
    {
      if (particlesOnInteracting != string.Empty)
        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);

      if (info.amountInteractions < interactionsToOpen)
      {
        GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);
      }
    }
    else
    {
      DialogueSystem.instance.SayFeedback(GetFeedbackText(), string.Empty, false);
    }
  }

  //SET ACTIONS ON INTERFACE
  public override void SetInteractionAction()
  {
    NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)GameHudInteractionCatalog.HudInteractionIndexes.OPEN);
  }

  void DisableInteraction(PlayerControls.ActionType teste)
  {
    // OnEndAction during this interaction resets the game state to DoingAction and clears
    // currentInteracting. Shake then ignores collect events until currentInteracting is set again.
    if (currentInteracting)
    {
      GameManager.instance.SetState(GameManager.States.DoingAction);
      currentInteracting = false;
    }
  }

  protected override void OnEnable()
  {
    GameEvents.OnSetSaveData += SetThisForSave;
    GameEvents.OnCollectedItem += Shake;
    GameEvents.OnEndAction += DisableInteraction;
  }

  protected override void OnDisable()
  {
    GameEvents.OnSetSaveData -= SetThisForSave;
    GameEvents.OnCollectedItem -= Shake;
    GameEvents.OnEndAction -= DisableInteraction;
  }

  [System.Serializable]
  public class CanastraInfo
  {
    public bool isOpen = false;
    public bool isCollected = false;
    public int amountInteractions = 0;
  }
}
