/*
 * A placeable campfire whose life runs down with game minutes; its particle size, particle
 * lifetime and volume shrink with it, and it destroys itself at zero. It is activated either by
 * Placed, when the player puts it down, or by SetMyData followed by PlaceByLoad, when it is
 * restored from a save. Both paths light the fire, enable interaction, clear it from
 * PlacementEventManager and write its record to the save list. OnEnable and OnDisable subscribe
 * only to save and minute events, without calling the base.
 */
using DG.Tweening;
using UnityEngine;

public class Firecamp : PlacementObject
{
    public int timeToConsume;
    public int life = 5;

    private int timePassed = 1;
    public GameObject fire;
    public AudioSource myASource;

    public ParticleSystem fireParticle;

    float maxLife;
    float maxVolume;

    private PlacementEventManager.FirecampData myData;

    void Awake()
    {
        // Both full values are captured before any load changes life, so later ratios are relative
        // to the prefab values.
        maxLife = life;
        maxVolume = myASource.volume;

        // Stays non-interactable until it is placed.
        SetInteractable(false);
    }

    protected override void SetThisForSave(bool autoSave = false)
    {
        // Does not call the base; only the placement id, life and position are stored.
        SaveLoadManager.AddFirecampToSaveList(new PlacementEventManager.FirecampData()
        {
            placementId = placementID,
            lifeTime = life,
            position = new float[] { transform.position.x, transform.position.y, transform.position.z }
        }) ;
    }

    public void Start()
    {
        Setup();
        Init();
        Assemble();

        total = 1;
        if (loaded && HasCreateData())
        {
            Load();
        }
    }

    public override void Interact(int index)
    {
        switch (index)
        {
            // Only interaction 5 is handled; it opens the cooking interface.
            case 5:
                if (particlesOnInteracting != string.Empty)
                {
                    ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
                }
                InputController.SetKey(4);
                MenusManagerUI.instance.ShowCurrentInterface();
                break;
            default:
                break;
        }
    }

    public void ShowInteractionOnMenuClosed()
    {
        MenusManagerUI.instance.ShowOnlyCooking(false);
    }

    public override void Placed(Vector3 pos)
    {
        base.Placed(pos);
        alreadyPlaced = true;
        var main = fireParticle.main;
        // Size and lifetime are life * 0.1, so life 5 gives 0.5.
        main.startSize = life * .1f;
        main.startLifetime = life * .1f;
        fire.SetActive(true);
        SetInteractable(true);
        myASource.Play();
        PlacementEventManager.instance.ClearFirecamp(this);
        SetThisForSave();
        GameEvents.SendQuestTrigger("Fogueira");
        RespawnManager.Instance.AddCollider(transform);
    }

    public void SetMyData(PlacementEventManager.FirecampData data)
    {
        placementID = data.placementId;
        myData = data;
    }

    public override void PlaceByLoad()
    {
        // Reads myData, so SetMyData must be called first.
        transform.position = new Vector3(myData.position[0], myData.position[1], myData.position[2]);

        life = (int)myData.lifeTime;
        placementID = myData.placementId;
        base.Placed(transform.position);
        alreadyPlaced = true;
        var main = fireParticle.main;
        main.startSize = life * .1f;
        main.startLifetime = life * .1f;
        // Scales the current volume by life / maxLife, with float division; life 3 of maxLife 5
        // gives 60%.
        myASource.volume = myASource.volume * (life / maxLife);
        myASource.Play();
        fire.SetActive(true);
        SetInteractable(true);

        PlacementEventManager.instance.ClearFirecamp(this);

        SetThisForSave();
        RespawnManager.Instance.AddCollider(transform);
    }

    public override void Grabbed()
    {
        interactCol.enabled = false;
    }
    public override void SetInteractionAction()
    {
        NewInteractionUI.instance.SetAction(GetEnabledInteraction(), 8);
    }

    protected override void OnEnable()
    {
        GameEvents.OnSetSaveData += SetThisForSave;
        GameEvents.OnMinutePass += ComputeLifeTime;
    }

    protected override void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
        GameEvents.OnMinutePass -= ComputeLifeTime;
    }

    private void ComputeLifeTime()
    {
        if (alreadyPlaced && GameManager.instance.state == GameManager.States.Playing)
        {
            // timePassed starts at 1 but resets to 0, so with timeToConsume 3 the first loss comes
            // after 2 minutes and later ones every 3. Time passes only while in the Playing state.
            timePassed++;
            if (timePassed >= timeToConsume)
            {
                timePassed = 0;
                DecreaseLife();
            }
        }
    }

    void DecreaseLife()
    {
        life--;
        // int / float gives a fractional ratio; it is scaled from maxVolume, not from the current
        // volume.
        myASource.volume = maxVolume * (life / maxLife);
        var main = fireParticle.main;
        main.startSize = life * .1f;
        main.startLifetime = life * .1f;
        if (life <= 0)
        {
            // Removes the save record, closes cooking and drops the collider before the shrink,
            // then Clear runs when the 0.75 s scale tween finishes.
            RemoveFromSaveList();
            MenusManagerUI.instance.isOnFireCamp = false;
            MenusManagerUI.instance.EnableCooking(false);
            RespawnManager.Instance.RemoveCollider(transform);
            transform.DOScale(0,.75f).SetEase(Ease.Linear).OnComplete(Clear);
            if (particlesOnInteracting != string.Empty)
            {
                ParticlesPlayer.instance.PlayParticle(particlesOnInteracting, transform.position);
            }
        }
        else
        {
            if (currentInteracting)
            {
                // Each surviving decrement saves the new life right away.
                SetThisForSave();
            }
            else
            {
                SetThisForSave();
            }
        }
    }

    public void Clear()
    {
        RemoveFromSaveList();
        Destroy(gameObject);
    }

    private void RemoveFromSaveList()
    {
        SaveLoadManager.RemoveFireCampFromSaveList(placementID);
    }

    public override void Trigger(bool t)
    {
        // Repeated calls with the same value are ignored, so the UI is not shown or hidden twice.
        if (triggerred == t)
        {
            return;
        }
        triggerred = t;
        if (!triggerred)
        {
            SetCurrentInteracing(false);
            NewInteractionUI.instance.HideActions();
        }
        else
        {
            SetCurrentInteracing(true);
            SetInteractionAction();
        }
    }
}
