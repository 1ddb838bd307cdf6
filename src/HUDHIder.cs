/*
 * Awake finds four HUD objects by name and collects their CanvasGroups into a static list. The
 * static ShowHUD and HideHUD then tween each group's alpha to 1 or 0 over one second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HUDHIder : MonoBehaviour
{
    string group1name = "HGRightBottom";
    string group2name = "HGRightTop";
    string group3name = "HGLeftTop";
    string group4name = "HGLeftBottom";
    /// <summary>
    /// Static and rebuilt on each Awake, so the groups used are those of the most recently awakened
    /// instance.
    /// </summary>
    static List<CanvasGroup> groups;

    void Awake()
    {
        groups = new List<CanvasGroup>();
        CanvasGroup g1 = GameObject.Find(group1name).GetComponent<CanvasGroup>();
        if (g1 != null)
        {
            groups.Add(g1);
        }
        CanvasGroup g2 = GameObject.Find(group2name).GetComponent<CanvasGroup>();
        if (g2 != null)
        {
            groups.Add(g2);
        }
        CanvasGroup g3 = GameObject.Find(group3name).GetComponent<CanvasGroup>();
        if (g3 != null)
        {
            groups.Add(g3);
        }
        CanvasGroup g4 = GameObject.Find(group4name).GetComponent<CanvasGroup>();
        if (g4 != null)
        {
            groups.Add(g4);
        }
        Debug.Log(groups.Count);
    }

    public static void ShowHUD()
    {
        for (int i = 0; i < groups.Count; i++)
        {
            // Copying into a local gives each lambda its own group instead of the shared loop
            // index.
            CanvasGroup group = groups[i];
            DOTween.To(() => group.alpha, x => group.alpha = x, 1, 1);
        }
    }

    public static void HideHUD()
    {
        for (int i = 0; i < groups.Count; i++)
        {
            CanvasGroup group = groups[i];
            DOTween.To(() => group.alpha, x => group.alpha = x, 0, 1);
        }
    }
}
