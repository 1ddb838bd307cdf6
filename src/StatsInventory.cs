/*
 * Shows the player's hunger and hydration as bars and whole-number values. On enable, the bars
 * jump to the current values. UpdateStats sets the numbers at once and tweens the bars there over
 * speedTween seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatsInventory : MonoBehaviour
{
    public Image hungerBar, hydrationBar;
    public Text hungerValue, hydrationValue;
    public float speedTween = 1;

    void OnEnable()
    {
        hungerBar.fillAmount = PlayerData.instance.GetHungerPercentage();
        hydrationBar.fillAmount = PlayerData.instance.GetHydrationPercentage();
    }

    public void UpdateStats()
    {

        // The percentages are 0–1 fractions, so 0.456 is shown as 46.
        hungerValue.text = Mathf.RoundToInt(PlayerData.instance.GetHungerPercentage() * 100).ToString();
        hydrationValue.text = Mathf.RoundToInt(PlayerData.instance.GetHydrationPercentage() * 100).ToString();
        hungerBar.DOFillAmount(PlayerData.instance.GetHungerPercentage(), speedTween);
        hydrationBar.DOFillAmount(PlayerData.instance.GetHydrationPercentage(), speedTween);
    }
    
}
