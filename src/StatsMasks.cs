using UnityEngine;
using DG.Tweening;

// The stat effects over the HUD; they fade out and back with the rest of the HUD (EffectsManager.FadeUI).
public class StatsMasks : MonoBehaviour
{
    public static StatsMasks instance;

    public CanvasGroup group;
    public float fadeTime = 0.5f;

    void Awake()
    {
        instance = this;
    }

    public void ShowStatsEffects()
    {
        group.DOKill();
        group.DOFade(1f, fadeTime);
    }

    public void HideStatsEffects()
    {
        group.DOKill();
        group.DOFade(0f, fadeTime);
    }
}
