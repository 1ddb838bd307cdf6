/*
 * Tracks the player's hunger and hydration as a scene-wide singleton. On each time-passed event,
 * while stats are enabled and the game is playing, both decay at rates scaled by environment
 * level, clock speed and frame time, and alerts fire when a stat crosses alertMarker. Screen
 * saturation follows the lower stat. When either stat reaches zero the player dies, the respawn
 * place is taken from the current save spot, stats reset to statsValueAfterDeath, two tools lose
 * lifetime and the game saves. Stats are loaded from SaveLoadManager unless the game is new, and
 * are written back on the save-data event.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour 
{
    public enum EnviromentModifiers
    {
        ARIDITY_LEVEL_1,
        ARIDITY_LEVEL_2,
        ARIDITY_LEVEL_3,
        ARIDITY_LEVEL_4
    }

    private EnviromentModifiers currentEnviroment;

    /// <summary>
    /// The first instance becomes the shared one; later instances destroy their GameObject.
    /// </summary>
    public static PlayerData instance = null;

    public float hydration;
    public float hunger;
    private float timePlayed;

    /// <summary>
    /// Indexed by the environment level, clamped to the last entry, so ARIDITY_LEVEL_4 uses the
    /// same factor as ARIDITY_LEVEL_3.
    /// </summary>
    public float[] hungerModifiers = new float[] { 0.515f, 1f, 1.308f };
    public float[] thirstModifiers = new float[] { 0.591f, 1f, 1.529f };

    private float m_initialStatValue = 95f;

    public float hungerDecrease;
    public float hydrationDecrease;

    private float maxStat = 100f;

    public bool statEnabled;
    public float nightDamageDecrease = 0.01f;

    [Header("Abaixo deste valor, os stats diminuem lentamente")]
    public float tiredStatsFactor = 1f;
    /// <summary>
    /// At or below this, a stat's decay is multiplied by tiredStatsFactor; the default factor of 1
    /// leaves the decay unchanged.
    /// </summary>
    public float tiredStatThreshold = 40f;

    [Header("Abaixo deste valor, ocorre dessaturação da tela.")]
    public float lowSaturationThreshold = 50f;

    /// <summary>
    /// ComputeStats sets this back to 1 on every tick that does not end in death, overriding
    /// SetGlobalSpeed.
    /// </summary>
    public float globalSpeed = 1f;

    /// <summary>
    /// A stat at or below this makes the player tired, and crossing it fires an alert.
    /// </summary>
    public int alertMarker = 25;
    public float statsValueAfterDeath = 50f;
    public int equipmentDecreaseAfterDeath = 25;

    private bool dead = false;
  
    [SerializeField]public int lastDie;

    private PostProcessingController postProcessingController;

    public bool IsDead()
    {
        return dead;
    }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }else if (instance != this)
        {
            Destroy(gameObject);
        }

        if (SaveLoadManager.IsCurrentGameNew())
        {
            SetHunger(m_initialStatValue);
            SetHydration(m_initialStatValue); 
        }
        else
        {
            LoadStats();
        }

        postProcessingController = FindObjectOfType<PostProcessingController>();
    }
    private void Start()
    {
        GameEvents.DisplayStats(true);
    }
    private void OnEnable()
    {
        GameEvents.OnTimePassed += ComputeStats;
        GameEvents.OnSetSaveData += SaveStats;
    }
    private void OnDisable()
    {
        GameEvents.OnTimePassed -= ComputeStats;
        GameEvents.OnSetSaveData -= SaveStats;
    }

    public bool IsAbleToRun()
    {
        return true;
    }

    private void ComputeStats()
    {
        // The amount removed per call depends on Time.deltaTime, so it tracks the frame time at
        // the moment the event is raised.
        if (statEnabled && GameManager.instance.GetState() == GameManager.States.Playing)
        {
            // Example: environment index 1 (factor 1), hungerDecrease 6, timeSpeed 10, deltaTime
            // 0.02 gives 1 × 6 × 10 × 0.02 / 60 = 0.02 hunger per call.
            float hungerNecessity = hungerModifiers[Mathf.Min((int)currentEnviroment, hungerModifiers.Length - 1)] * hungerDecrease * Clock.instance.timeSpeed * Time.deltaTime / 60f;
            float thirstNecessity = thirstModifiers[Mathf.Min((int)currentEnviroment, thirstModifiers.Length - 1)] * hydrationDecrease * Clock.instance.timeSpeed * Time.deltaTime / 60f;

            if(hunger <= tiredStatThreshold)
            {
                hungerNecessity *= tiredStatsFactor;
            }

            if (hydration <= tiredStatThreshold)
            {
                thirstNecessity *= tiredStatsFactor;
            }

            if (Clock.instance.IsNight && !PlayerControls.instance.isNearLight && !PlayerControls.instance.isHoldingTorch)
            {
                // This is added as a fixed amount per call, after the tired factor, so the extra
                // night loss is not scaled by it.
                hungerNecessity += nightDamageDecrease;
                thirstNecessity += nightDamageDecrease;

            }

            //Display stats alert
            UnderAlertMarkers(2, hunger, hungerNecessity);
            // Alerts are checked against the values before clamping, so a step that takes a stat
            // from 26 to below zero still fires once.
            UnderAlertMarkers(1, hydration, thirstNecessity);

            hunger = Mathf.Clamp(hunger - hungerNecessity, 0f, 100f);
            hydration = Mathf.Clamp(hydration - thirstNecessity, 0f, 100f);

            float minHealth = Mathf.Min(hunger, hydration);
            // Example: a lower stat of 25 with threshold 50 gives 0.5; stats above the threshold
            // give values above 1.
            postProcessingController.SetSaturationPercentage(minHealth / lowSaturationThreshold);

            // before her first prayer she comes back at the scene's shrine, as the console's die does
            if ((hunger == 0f || hydration == 0f) && SaveSpot.currentSaveSpot == null)
            {
                // Both death branches below call GetAssociatedPlace on currentSaveSpot, so it is
                // filled before they run.
                SaveSpot.currentSaveSpot = FindObjectOfType<SaveSpot>();
            }

            // Hunger is checked first, so if both stats reach zero on the same tick, lastDie
            // records 0.
            if(hunger == 0f)
            {
                
                dead = true;
                EffectsManager.instance.FadeUI(false);
                lastDie = 0;
                
                GameEvents.DoAction(PlayerControls.ActionType.ACTION_DEATH, null, GameManager.States.DoingAction);
                SaveLoadManager.SetCurrentPlaceFound(SaveSpot.currentSaveSpot.GetAssociatedPlace());

                // This resets the stats and clears dead, then saves; the return skips the tired
                // update and the stats display for this tick.
                DropItemsAndResetStats();
                PlayerControls.instance.SetTired(false);
                return;
            }else if(hydration == 0f)
            {
                dead = true;
                EffectsManager.instance.FadeUI(false);
                GameEvents.DoAction(PlayerControls.ActionType.ACTION_DEATH, null, GameManager.States.DoingAction);
                lastDie = 1;
                SaveLoadManager.SetCurrentPlaceFound(SaveSpot.currentSaveSpot.GetAssociatedPlace());
                DropItemsAndResetStats();
                PlayerControls.instance.SetTired(false);
                return;
            }

            // The player is tired while either stat is at or below alertMarker.
            PlayerControls.instance.SetTired(IsTired());


            globalSpeed = 1f;

            GameEvents.DisplayStats(true);

        }
    }
    /// <summary>
    /// Unlike the decay path, this falls back to place 1 when no save spot is set. It also sends no
    /// death action and does not call SetTired.
    /// </summary>
    public void Die(bool dieOfHunger)
    {
        if (dieOfHunger)
        {
            hunger = 0f;
            dead = true;
            EffectsManager.instance.FadeUI(false);
            lastDie = 0;
            if (SaveSpot.currentSaveSpot != null)
            {
                
                SaveLoadManager.SetCurrentPlaceFound(SaveSpot.currentSaveSpot.GetAssociatedPlace());
            }
            else
            {
                SaveLoadManager.SetCurrentPlaceFound(1);
            }
            DropItemsAndResetStats();
        }else
        {
            hydration = 0f;
            dead = true;
            EffectsManager.instance.FadeUI(false);
            lastDie = 1;
            if (SaveSpot.currentSaveSpot != null)
            {
                
                SaveLoadManager.SetCurrentPlaceFound(SaveSpot.currentSaveSpot.GetAssociatedPlace());
            }
            else
            {
                SaveLoadManager.SetCurrentPlaceFound(1);
            }
            DropItemsAndResetStats();
        }
    }

    /// <summary>
    /// The reset value applies to both stats. Hoe and Knife each lose equipmentDecreaseAfterDeath
    /// lifetime before the save event is raised with true.
    /// </summary>
    public void DropItemsAndResetStats()
    {
        hunger = hydration = statsValueAfterDeath;
        dead = false;
        EquipsManager.instance.DecreaseLifetime(EquipsManager.Equipments.Hoe, equipmentDecreaseAfterDeath);
        EquipsManager.instance.DecreaseLifetime(EquipsManager.Equipments.Knife, equipmentDecreaseAfterDeath);

        GameEvents.SaveGame(true);
    }

    /// <summary>
    /// This is the handler for the save-data event; it writes both stats, the decay flag and the
    /// environment level.
    /// </summary>
    private void SaveStats(bool autoSave = false)
    {
        SaveLoadManager.SaveStats(hunger, hydration, statEnabled, currentEnviroment);
    }

    /// <summary>
    /// Called from Awake, so it relies on DisplayStatsHUD.instance already being set. A loaded stat
    /// at or below alertMarker shows its alert immediately.
    /// </summary>
    private void LoadStats()
    {
        hunger = SaveLoadManager.GetHungerAmount();
        if (IsLoadedValueUnderAlertMarker(hunger))
        {
            DisplayStatsHUD.instance.DisplayNegativeAlert((int)DisplayStatsHUD.StatsType.Fome);
        }

        hydration = SaveLoadManager.GetThirstAmount();
        if (IsLoadedValueUnderAlertMarker(hydration))
        {
            DisplayStatsHUD.instance.DisplayNegativeAlert((int)DisplayStatsHUD.StatsType.Hidratacao);
        }
        currentEnviroment = SaveLoadManager.GetCurrentEnviromentModifier();

        statEnabled = SaveLoadManager.GetStatsAvailability();
    }


    #region GetterMethods

    public float GetHunger()
    {
        return hunger;
    }

    public float GetHydration()
    {
        return hydration;
    }

    /// <summary>
    /// Example: hydration 40 with maxStat 100 gives 0.4.
    /// </summary>
    public float GetHydrationPercentage()
    {
        return hydration / maxStat;
    }

    public float GetHungerPercentage()
    {
        return hunger / maxStat;
    }

    public float GetGlobalSpeed()
    {
        return globalSpeed;
    }

    #endregion

    #region SetterMethods

    public EnviromentModifiers GetCurrentEnviroment()
    {
        return currentEnviroment;
    }

    public void SetCurrentEnviroment(EnviromentModifiers env)
    {
        currentEnviroment = env;
    }

    public void SetHunger(float hg)
    {
        hunger = hg;
    }

    public void SetHydration(float hd)
    {
        hydration = hd;
    }

    public void SetGlobalSpeed(float s)
    {
        globalSpeed = s;
    }

    #endregion

    public void EnableDecayingStats()
    {
        statEnabled = true;
    }

    /// <summary>
    /// The sign picks the crossing check before clamping to 0 to maxStat. Example: hunger 30 with
    /// value -10 ends at 20, crossing 25 and firing the negative alert.
    /// </summary>
    public void AddHunger(float value, bool triggerEvent = true)
    {
        if(value < 0)
        {
            UnderAlertMarkers((int)DisplayStatsHUD.StatsType.Fome, hunger, -value);
        }
        else
        {
            AboveAlertMarkers((int)DisplayStatsHUD.StatsType.Fome, hunger, value);
        }

        hunger = Mathf.Clamp(hunger + value, 0f, maxStat);
        if (triggerEvent)
        {
            GameEvents.DisplayStats(true);
        }
    }

    public void AddHydration(float value, bool triggerEvent = true)
    {
        if(value < 0)
        {
            UnderAlertMarkers((int)DisplayStatsHUD.StatsType.Hidratacao, hydration, -value);
        }
        else
        {
            AboveAlertMarkers((int)DisplayStatsHUD.StatsType.Hidratacao, hydration, value);
        }
        

        hydration = Mathf.Clamp(hydration + value, 0f, maxStat);
        if (triggerEvent)
        {
            GameEvents.DisplayStats(true);

        }
    }

    /// <summary>
    /// Both additions skip their own display event, so only one is raised for the pair.
    /// </summary>
    public void AddHungerAndHydration(float hungerValue, float thirstValue)
    {
        AddHunger(hungerValue, false);
        AddHydration(thirstValue, false);

        GameEvents.DisplayStats(true);
    }

    private bool IsTired()
    {
        if(hunger <= alertMarker || hydration <= alertMarker)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void UnderAlertMarkers(int typeState, float currentValue, float value)
    {
        // This fires only when a stat moves from above the marker to at or below it. Example: 26
        // minus 2 fires, while 24 minus 1 does not.
        if (currentValue > alertMarker && currentValue - value <= alertMarker)
        {
            GameEvents.TriggerNegativeStatAlert(typeState);
        }
    }

    private void AboveAlertMarkers(int typeState, float currentValue, float value)
    {
        // This fires only when a stat moves from below the marker to at or above it. Example: 20
        // plus 5 reaches 25 and fires.
        if ( currentValue < alertMarker && currentValue + value >= alertMarker)
        {
            Debug.Log("triggered positive alert");
            GameEvents.TriggerPositiveStatAlert(typeState);
        }
    }

    private bool IsLoadedValueUnderAlertMarker(float value)
    {
        // Inclusive: a loaded value of exactly alertMarker counts as under it.
        if (value <= alertMarker)
        {
            return true;
        }
        return false;
    }
}
