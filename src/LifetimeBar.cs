/*
 * Shows a whole percentage as a filled bar and a text label, looking up its fill and percentage
 * children on Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifetimeBar : ParentObject
{
    Image fill;
    Text percentage;
    bool initialized = false;

    void Init()
    {
        fill = GetChild("fill").GetComponent<Image>();
        percentage = GetChild("percentage").GetComponent<Text>();
    }

    public void Show(int pPercentage)
    {
        if(!initialized)
        {
            Init();
        }

        // For example, 75 gives a fill of 0.75 and the label 75%.
        fill.fillAmount = pPercentage / 100f;
        percentage.text = pPercentage+"%";

        gameObject.SetActive(true);
    }

}
