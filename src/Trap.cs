/*
 * Models a placeable trap that, once placed, periodically rolls to catch one of its listed items
 * and is removed after lifeSpam periods. Update drives TimeTrap, which counts clock readings on
 * second 59 and raises the trap-minute event. OnHourChanged answers that event by raising the
 * catch chance, rolling, counting down life and saving. Saved state travels in
 * PlacementEventManager.TrapData, and SetMyData must supply it before PlaceByLoad restores
 * position, fill and catch.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Trap : PlacementObject {
    int timeRadomTrap;
    public int minuteForCaugh = 3;

    public float fillMod;
    public float fillPerHour = 0.1f;
    float fill;

    public List<int> items;

    public int lifeSpam;
    int preyCaught;

    public bool caught;
    bool placed;

    PlacementEventManager.TrapData myData;

    
    int drop;
    int trapMinute;

    public override void Start() {
        base.Start();
        trapMinute = 0;
        // The integer overload of Random.Range excludes its maximum, so with minuteForCaugh 3 this
        // gives 1 or 2.
        timeRadomTrap = Random.Range(1, minuteForCaugh);
        typeUnavailability = 17;

        if (loaded && HasCreateData())
        {
            Load();
        }
    }
    private void Update() {
        if (placed) {
            if (!caught){
                TimeTrap();
            }else{
                // Holding the counter at zero while a catch waits means no further minute events
                // are raised.
                trapMinute = 0;
            }
        }
    }

    public void SetMyData(PlacementEventManager.TrapData data) {
        placementID = data.placementId;
        myData = data;
    }

    #region Load
    void Reshake() {
        // The shake restarts itself from OnComplete, so a caught trap keeps shaking with no end.
        transform.DOShakePosition(duration: 1, strength: 0.05f, vibrato: 10, randomness: 90f, snapping: false).SetEase(Ease.Linear).OnComplete(Reshake);
    }
    #endregion

    public override void Placed(Vector3 pos) {
        base.Placed(pos);
        placed = true;
        alreadyPlaced = true;
        SetThisForSave();

        GameEvents.SendQuestTrigger("Armadilha");

        RespawnManager.Instance.AddCollider(transform);
    }

    protected override void SetThisForSave(bool autoSave = false) {
        // Builds a new record on each save. preyId is written only when something has been caught.
        PlacementEventManager.TrapData myData = new PlacementEventManager.TrapData();

        myData.placementId = placementID;

        myData.fill = fill;

        myData.chatchPrey = caught;
        if (caught){
            myData.preyId = drop;
        }

        myData.position = new float[] { transform.position.x, transform.position.y, transform.position.z };
        SaveLoadManager.AddTrapToSaveList(myData);
    }

    public override void Grabbed()
    {
        placed = false;
        interactCol.enabled = false;
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        GameEvents.OnTrapMinutePass += OnHourChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        GameEvents.OnTrapMinutePass -= OnHourChanged;
    }

    void OnHourChanged()
    {
        if (placed)
        {
            if (!caught)
            {
                // The chance grows by fillPerHour times fillMod per event and is clamped to 0..1.
                // With 0.1 and 1, the third event catches when Random.value is at most 0.3.
                fill += (fillPerHour * fillMod);
                fill = Mathf.Clamp(fill, 0f, 1f);
                float rand = Random.value;
                if (rand <=fill)
                {
                    caught = true;
                    SteamArida.TrapWorked();
                    // drop is the index into items and is saved so that loading picks the same
                    // entry, while preyCaught holds the item ID itself.
                    drop = Random.Range(0, items.Count);
                    preyCaught = items[drop];
                    SetItemID(preyCaught);
                    Reshake();
                }
            }

            // Life counts down on every event, caught or not. Reaching zero removes the trap
            // instead of saving it.
            lifeSpam -= 1;

            if (lifeSpam <= 0)
            {
                Discard();
            }
            else
            {
                SetThisForSave();
            }
        }
    }

    void Discard()
    {
        RespawnManager.Instance.RemoveCollider(transform);
        RemoveFromSaveList();
        Destroy(gameObject);
    }

    public override void CollectMe(int index = 0)//usado quando coleta de um determinado jeito
    {
        base.CollectMe();//só executa isso na verdade
        transform.DOScale(0, 0.75f).SetEase(Ease.Linear).OnComplete(Discard);
    }

    public override float GetRelativeQuantity()
    {
        if (caught)
        {
            return 1;
        }
        else return 0;
    }

    public override void PlaceByLoad()
    {
        // Reads the field set by SetMyData, so that call must come first. It calls base.Placed
        // rather than Placed, so loading neither fires the placement quest trigger nor writes a
        // new save record.
        transform.position = new Vector3(myData.position[0], myData.position[1], myData.position[2]);
        fill = myData.fill;
        caught = myData.chatchPrey;
        if (caught)
        {
            drop = myData.preyId;
            SetItemID(items[drop]);
            Reshake();
        }
        placementID = myData.placementId;
        base.Placed(transform.position);

        placed = true;
        alreadyPlaced = true;

        RespawnManager.Instance.AddCollider(transform);
    }

    public override void Interact(int index)
    {
        switch (index)
        {
            case 0://pegar
                if (available)
                {
                    if (particlesOnInteracting != string.Empty)
                    {
                        ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                    }


                    RemoveFromSaveList();
                    CollectMe(index);
                }
                else
                {
                    DialogueSystem.instance.SayFeedback(GetFeedbackText());//falo pq n pode
                }
                break;
            default:
                break;
        }
    }

    void RemoveFromSaveList()
    {
        SaveLoadManager.RemoveTrapOfSaveList(placementID);
    }

    public override int GetEnabledInteraction()
    {
        if (caught)
        {
            // Once something is caught, collecting needs at least requiredEmptySlots free
            // inventory slots, and a failed check reports the no-space feedback type.
            available = Inventory.CountEmptySlots() >= requiredEmptySlots;
            typeUnavailability = TYPE_UNAVAILABILITY_NOINVENTORYSPACE;
        }
        else
        {
            available = false;
            typeUnavailability = 0;
        }
        NewInteractionUI.instance.EnableWithColor(available);
        return actionIndex;
    }


    public void TimeTrap()
    {
        if(Clock.instance.dateTime.Second==59)
        {
            // With timeRadomTrap 2, the first three qualifying readings raise trapMinute from 0 to
            // 3, and the fourth one after a reset fires the event.
            if(trapMinute<=timeRadomTrap)
            {
                trapMinute += 1;
            }else
            {
                trapMinute = 0;
                GameEvents.trapPassMinute();
            }
        }
    }

}
