/*
 * Represents a water source whose water plane sinks as water is collected and snaps back when
 * refilled. The quantity is saved under the parent's name and the respawn status under this
 * object's name. Collecting takes one required item from the inventory, grants amountCollected and
 * tweens the plane down. CheckWaterStatus then hides the plane and disables its audio once total
 * reaches zero. Sources marked isInfinity never move and always show water.
 */
using UnityEngine;
using DG.Tweening;

public class Whell : CollectableITEM
{
    public Transform waterPlane;
    public Transform parentName;
    float originalWaterY;
    public float descendAmount = 0.2f;
    public float descendTime = 0.5f;

    private CustomAudioSource m_customASource;

    protected override void Init()
    {
        // The component is added at runtime here, so CheckWaterStatus depends on Init having run
        // before it touches the audio source.
        m_customASource = gameObject.AddComponent<CustomAudioSource>();

        // Recorded before any movement, because every later water height is measured from this
        // value.
        originalWaterY = waterPlane.position.y;
        feedbackIDDefault = 11;
        feedbackIDNoItem = 3;
        doScale = false;
        amountCollected = 1;

        SteamArida.AddCacimbasOpen();

        base.Init();
    }
    protected override bool HasCreateData()
    {
        return SaveLoadManager.CheckCollectableDataWasCreated(parentName.name);
    }


    protected override void Load()
    {
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            if (SaveLoadManager.HasCollectableQuantity(parentName.name))
            {
                total = SaveLoadManager.GetCollectableQuantity(parentName.name);
            }
        }

        CheckWaterStatus();
        // A tween time of 0 puts the plane straight at the level that matches the loaded total.
        MoveWater(reset: false, tweenTime: 0);
    }

    /// <summary>
    /// Empty, so consuming this item runs none of the base Consume behaviour.
    /// </summary>
    public override void Consume()
    {

    }

    protected override void Disable()
    {

    }


    protected override void Fill()
    {
        consumed = false;
        // Restores originalTotal and puts the plane back at its original height at once.
        total = originalTotal;
        CheckWaterStatus();
        MoveWater(reset: true);
    }

    void RespawnOnDeathOfPlayer()
    {

    }
    private void OnEnable()
    {
        base.OnEnable();
        GameEvents.RespawnOnDeathOfPlayer += RespawnOnDeathOfPlayer;
    }

    private void OnDisable()
    {
        base.OnDisable();
        GameEvents.RespawnOnDeathOfPlayer -= RespawnOnDeathOfPlayer;
    }
    protected override void ListenCollectEvent(InteractableITEM item)
    {
        // Only the item currently being interacted with reacts to the broadcast collect event.
        if (currentInteracting && item == this)
        {
            CollectMe();
        }
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        SaveLoadManager.SetRespawnableStatus(name, consumed ? 1 : 0);
        SaveLoadManager.SetCollectableQuantity(parentName.name, total);

    }

    void MoveWater(bool reset = false, float tweenTime = 1)
    {
        if (!isInfinity)
        {
            if (!reset)
            {
                // The plane drops descendAmount for each missing unit. For example, originalTotal
                // 3, total 1 and descendAmount 0.2 put it 0.4 below its start.
                float newWaterPos = originalWaterY - descendAmount * (originalTotal - total);
                // Kills any running tween first, so a quick second collection does not compete
                // with the previous move.
                waterPlane.DOKill();
                // The status is checked when the tween completes, so an emptied source hides only
                // after its plane has finished sinking.
                waterPlane.DOMoveY(newWaterPos, tweenTime).OnComplete(CheckWaterStatus);
            }

            else
            {
                waterPlane.DOKill();
                waterPlane.DOMoveY(originalWaterY, 0).OnComplete(CheckWaterStatus);
            }
        }
    }

    void CheckWaterStatus()
    {
        if (!isInfinity)
        {
            if (total <= 0)
            {
                m_customASource.GetAudioSource().enabled = false;
                waterPlane.gameObject.SetActive(false);
            }
            else
            {
                waterPlane.gameObject.SetActive(true);
                m_customASource.GetAudioSource().enabled = true;
            }
        }
        else
        {
            waterPlane.gameObject.SetActive(true);
        }
    }

    public override void Interact(int index)
    {
        switch (index)
        {
            case 0:

                // An empty source is refused before the general availability check, with feedback
                // type 0.
                if (total <= 0)
                {
                    available = false;
                    typeUnavailability = 0;
                    DialogueSystem.instance.SayFeedback(GetFeedbackText());//falo pq n pode
                }
                else if (IsAvailable())
                {
                    if (particlesOnInteracting != string.Empty)
                    {
                        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                    }
                    GameEvents.DoAction(defaultAnimation, transform, GameManager.States.DoingAction);
                }
                else
                {
                    DialogueSystem.instance.SayFeedback(GetFeedbackText());//falo pq n pode
                }

                break;
        }
    }

    public override void CollectMe(int index = 0)
    {
        // Each collection uses up one requiredItem.
        Inventory.RemoveItem(requiredItem, 1);
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.GET_WATER, transform.position);

        Collect(amountCollected, index);
        
        InteractBox.instance.Refresh();
        
        InteractBox.instance.RefreshInteractionUI(0, 0, false);

        MoveWater(tweenTime: descendTime);
    }

    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), (int)PlayerControls.ActionType.COLLECT);
    }
}
