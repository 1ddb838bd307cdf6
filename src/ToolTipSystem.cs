/*
 * Shows one-off hint texts one at a time from a queue. NotifyToolTip marks the id as shown in the
 * saved data before anything appears, queues every toolTips entry with that id, and calls ShowNext
 * when nothing is on screen. ShowNext, Hide and Update share the showing, stopping, canInteract
 * and previousState fields. Each fade-out ends in EndTip, which clears showing and pulls the next
 * queued tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// Hints shown once per save (SaveLoadManager tool tip data), text from LoadPopupTutorialXML.
// A tooltip with stop holds the game in TOOLTIP until the confirm key, allowed once it has faded in
// (or by AllowTTipSystemInteraction); one without it hides itself after showTime.
public class ToolTipSystem : MonoBehaviour
{
    public static ToolTipSystem instance;

    [Serializable]
    public class ToolTip
    {
        public string id;
        public int popupId;
    }

    public ToolTip[] toolTips;
    public CanvasGroup group;
    public Text tipText;
    public float fadeTime = 0.5f;
    public float showTime = 5f;

    private Queue<(int popupId, bool stop)> pending = new Queue<(int popupId, bool stop)>();
    private bool showing;
    private bool stopping;
    private bool canInteract;
    private GameManager.States previousState;

    void Awake()
    {
        instance = this;
        group.alpha = 0f;
    }

    public void NotifyToolTip(string id, bool stop = false)
    {
        Dictionary<string, bool> shownTips = SaveLoadManager.GetToolTipData();
        if (shownTips.ContainsKey(id))
        {
            return;
        }
        // An id that matches no entry of toolTips is still recorded here, so it never queues
        // anything later.
        shownTips.Add(id, true);
        SaveLoadManager.SetToolTipData(shownTips);

        for (int i = 0; i < toolTips.Length; i++)
        {
            if (toolTips[i].id == id)
            {
                pending.Enqueue((toolTips[i].popupId, stop));
            }
        }

        if (!showing)
        {
            ShowNext();
        }
    }

    void ShowNext()
    {
        if (pending.Count == 0)
        {
            return;
        }

        var tip = pending.Dequeue();
        showing = true;
        stopping = tip.stop;
        tipText.text = LoadPopupTutorialXML.instance.GetTranslatedPopup(tip.popupId, TranslationManager.language);

        group.DOKill();
        if (stopping)
        {
            // The state is saved before the switch to TOOLTIP so that Hide can put the game back
            // into it.
            previousState = GameManager.instance.GetState();
            GameManager.instance.SetState(GameManager.States.TOOLTIP);
            group.DOFade(1f, fadeTime).OnComplete(AllowInteraction);
        }
        else
        {
            group.DOFade(1f, fadeTime);
            // With the defaults, hiding starts 5.5 s after the tip begins (0.5 s fade-in plus 5 s
            // on screen), and the fade-out takes 0.5 s more.
            Invoke("Hide", fadeTime + showTime);
        }
    }

    public void AllowInteraction()
    {
        canInteract = true;
    }

    void Update()
    {
        if (canInteract && (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return) ||
            InputController.HasJoystick() && InputController.GetKeyDown(InputController.A_BUTTON)))
        {
            Hide();
        }
    }

    void Hide()
    {
        // Cleared first, so a key press during the fade-out cannot call Hide a second time.
        canInteract = false;
        if (stopping)
        {
            GameManager.instance.SetState(previousState);
        }
        group.DOKill();
        group.DOFade(0f, fadeTime).OnComplete(EndTip);
    }

    void EndTip()
    {
        showing = false;
        ShowNext();
    }
}
