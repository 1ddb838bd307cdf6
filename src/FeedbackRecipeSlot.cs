/*
 * Fills a recipe feedback slot's description and sets its title from a fixed translated UI text
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackRecipeSlot : FeedbackSlot
{
    [SerializeField] private Text title;

    public override void Init(string pDescription)
    {
        description.text = pDescription;
        title.text = LoadUITexts.instance.GetTranslatedText(28);
    }
}
