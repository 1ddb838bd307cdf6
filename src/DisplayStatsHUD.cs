/*
 * Each stat update refills both bars from PlayerData's percentages, either tweened over fillTime
 * or set at once. The under and above events show or hide the matching alert icon. The scale
 * methods make an alert pulse between normal size and alertScale until it is stopped. Hiding an
 * alert also stops its pulse and resets its scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// The hunger and thirst bars of the HUD and their low-stat alert icons (shown under PlayerData's alert
// marker, pulsing while Cicera complains).
public class DisplayStatsHUD : MonoBehaviour
{
    public static DisplayStatsHUD instance;

    /// <summary>
    /// These values are the int stat types carried by the under and above events.
    /// </summary>
    public enum StatsType
    {
        Hidratacao = 1,
        Fome = 2
    }

    public Image hungerFill;
    public Image hydrationFill;
    public Image hungerAlert;
    public Image thirstAlert;
    public float fillTime = 0.5f;
    public float alertScale = 1.3f;
    public float scaleTime = 0.4f;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEvents.OnStatUpdate += UpdateStats;
        GameEvents.OnUnderStat += DisplayNegativeAlert;
        GameEvents.OnAboveStat += HideNegativeAlert;
    }

    void OnDisable()
    {
        GameEvents.OnStatUpdate -= UpdateStats;
        GameEvents.OnUnderStat -= DisplayNegativeAlert;
        GameEvents.OnAboveStat -= HideNegativeAlert;
    }

    void UpdateStats(bool smooth = true)
    {
        float hunger = PlayerData.instance.GetHungerPercentage();
        float hydration = PlayerData.instance.GetHydrationPercentage();

        // Killing running fill tweens first keeps an older tween from overwriting the new value.
        hungerFill.DOKill();
        hydrationFill.DOKill();
        if (smooth)
        {
            hungerFill.DOFillAmount(hunger, fillTime);
            hydrationFill.DOFillAmount(hydration, fillTime);
        }
        else
        {
            hungerFill.fillAmount = hunger;
            hydrationFill.fillAmount = hydration;
        }
    }

    Image GetAlert(int statType)
    {
        // Any value other than Fome picks the thirst icon, not only Hidratacao.
        return statType == (int)StatsType.Fome ? hungerAlert : thirstAlert;
    }

    public void DisplayNegativeAlert(int statType)
    {
        GetAlert(statType).gameObject.SetActive(true);
    }

    void HideNegativeAlert(int statType)
    {
        StopScaling(GetAlert(statType));
        GetAlert(statType).gameObject.SetActive(false);
    }

    public void ScaleHungerAlert()
    {
        Scale(hungerAlert);
    }

    public void ScaleThirstAlert()
    {
        Scale(thirstAlert);
    }

    public void StopScalingHungerAlert()
    {
        StopScaling(hungerAlert);
    }

    public void StopScalingThirstAlert()
    {
        StopScaling(thirstAlert);
    }

    void Scale(Image alert)
    {
        alert.transform.DOKill();
        // Loops of -1 with Yoyo scale up to alertScale and back forever. The DOKill first keeps
        // repeated calls from stacking tweens.
        alert.transform.DOScale(alertScale, scaleTime).SetLoops(-1, LoopType.Yoyo);
    }

    void StopScaling(Image alert)
    {
        alert.transform.DOKill();
        // The killed tween stops at whatever scale it had reached, so the scale is reset by hand.
        alert.transform.localScale = Vector3.one;
    }
}
