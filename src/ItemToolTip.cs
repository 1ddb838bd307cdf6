/*
 * NotifyItemTooltip writes the item id into the saved set of shown tips before showing anything,
 * so any later call with the same id returns at once. It then fills the icon, name and description
 * from the item table and fades the group in, and Hide fades it out again fadeTime + showTime
 * seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// A hint about an item (icon, name, description), shown once per save (SaveLoadManager item tool tip
// data) for showTime seconds.
public class ItemToolTip : MonoBehaviour
{
    public static ItemToolTip instance;

    public CanvasGroup group;
    public Image icon;
    public Text itemName;
    public Text description;
    public float fadeTime = 0.5f;
    public float showTime = 5f;

    void Awake()
    {
        instance = this;
        group.alpha = 0f;
    }

    public void NotifyItemTooltip(string id, bool stop)
    {
        Dictionary<string, bool> shownTips = SaveLoadManager.GetItemToolTipData();
        if (shownTips.ContainsKey(id))
        {
            return;
        }
        shownTips.Add(id, true);
        SaveLoadManager.SetItemToolTipData(shownTips);

        int itemId = int.Parse(id);
        Item item = LoadItemsXML.instance.GetItem(itemId);
        icon.sprite = LoadItemsXML.instance.GetItemSprite(itemId);
        itemName.text = item.GetTranslatedName(TranslationManager.language);
        description.text = item.GetTranslatedDescription(TranslationManager.language);

        // A new tip cancels the pending Hide and the running fade, so the earlier tip's timer
        // can't fade this one out early.
        CancelInvoke("Hide");
        group.DOKill();
        group.DOFade(1f, fadeTime);
        Invoke("Hide", fadeTime + showTime);
    }

    void Hide()
    {
        group.DOKill();
        group.DOFade(0f, fadeTime);
    }
}
