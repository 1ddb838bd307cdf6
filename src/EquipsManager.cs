/*
 * Holds each tool's enabled flag and lifetime. Awake loads them from the save when the game is not
 * new, and the save-data event writes them back. Every change ends in UpdateUI, which shows the
 * tools panel according to uiEnabled and, for each bar, either an enabled tool's lifetime or
 * nothing. Tool numbers index both arrays directly, so callers pass Equipments values cast to int.
 */
using UnityEngine;

// The player's tools: which are enabled (the hoe is slot 0, the knife slot 1), their lifetime
// (100 = sharp, 0 = blunt), the HUD with their lifetime bars, and their place in the save.
public class EquipsManager : MonoBehaviour
{
    // Machete is the digging tool, the hoe.
    public enum Equipments
    {
        /// <summary>
        /// Machete shares Hoe's value 0, so both names address the same slot. NONE is -1 and is not
        /// a valid index.
        /// </summary>
        NONE = -1, Hoe = 0, Knife = 1, Machete = Hoe
    }

    public static EquipsManager instance;

    public const int MAX_LIFETIME = 100;

    public GameObject equipsUI;
    public LifetimeBar[] lifetimeBars;

    private bool uiEnabled;
    private bool[] enables = new bool[3];
    /// <summary>
    /// Tools start sharp, at index 0 for the hoe and 1 for the knife.
    /// </summary>
    private int[] lifetimes = { MAX_LIFETIME, MAX_LIFETIME };

    void Awake()
    {
        instance = this;

        if (!SaveLoadManager.IsCurrentGameNew())
        {
            uiEnabled = SaveLoadManager.GetEquipsEnabled();
            enables = SaveLoadManager.GetEquipsEnables();
            lifetimes[(int)Equipments.Hoe] = SaveLoadManager.GetHoeFill();
            lifetimes[(int)Equipments.Knife] = SaveLoadManager.GetKnifeFill();
        }
    }

    void Start()
    {
        UpdateUI();
    }

    void OnEnable()
    {
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    void SetThisForSave(bool autoSave = false)
    {
        SaveLoadManager.SetEquipsEnabled(uiEnabled);
        SaveLoadManager.SetEquipsEnables(enables);
        SaveLoadManager.SetHoeFill(lifetimes[(int)Equipments.Hoe]);
        SaveLoadManager.SetKnifeFill(lifetimes[(int)Equipments.Knife]);
    }

    public bool IsEquipEnabled(int equip)
    {
        return enables[equip];
    }

    public bool IsEquipBlunt(int equip)
    {
        // DecreaseLifetime clamps at 0, so 0 means blunt.
        return lifetimes[equip] <= 0;
    }

    public bool IsBothEquipsFullHealth()
    {
        // A disabled tool counts as full, so with only the hoe enabled and at 100 this is true
        // whatever the knife's lifetime is.
        return (!enables[(int)Equipments.Hoe] || lifetimes[(int)Equipments.Hoe] == MAX_LIFETIME) && (!enables[(int)Equipments.Knife] || lifetimes[(int)Equipments.Knife] == MAX_LIFETIME);
    }

    public bool IsEquipAbleToGrind()
    {
        // True when at least one tool is enabled and some enabled tool is below 100.
        return (enables[(int)Equipments.Hoe] || enables[(int)Equipments.Knife]) && !IsBothEquipsFullHealth();
    }

    public void EnableEquipment(int toolNumber)
    {
        enables[toolNumber] = true;

        if (toolNumber == (int)Equipments.Hoe)
        {
            PlayerControls.instance.EnableHoe();
        }
        else if (toolNumber == (int)Equipments.Knife)
        {
            PlayerControls.instance.EnableKnife();
        }

        UpdateUI();
    }

    public void DecreaseLifetime(Equipments equip, int amount = 5)
    {
        // Clamped at 0, so a lifetime of 3 minus the default 5 gives 0, not -2.
        lifetimes[(int)equip] = Mathf.Max(lifetimes[(int)equip] - amount, 0);
        UpdateUI();
    }

    public void IncreaseLifetime()
    {
        // Restores both tools to 100, whether they are enabled or not.
        lifetimes[(int)Equipments.Hoe] = MAX_LIFETIME;
        lifetimes[(int)Equipments.Knife] = MAX_LIFETIME;
        UpdateUI();
    }

    public void EnableEquipsUI()
    {
        uiEnabled = true;
        UpdateUI();
    }

    public void DisableEquipsUI()
    {
        uiEnabled = false;
        UpdateUI();
    }

    void UpdateUI()
    {
        equipsUI.SetActive(uiEnabled);

        // Bar i shows tool i, so the bars must be ordered hoe then knife and be no more than
        // enables holds.
        for (int i = 0; i < lifetimeBars.Length; i++)
        {
            if (enables[i])
            {
                lifetimeBars[i].Show(lifetimes[i]);
            }
            else
            {
                lifetimeBars[i].gameObject.SetActive(false);
            }
        }
    }
}
