/*
 * Fills the credits screen with translated text on Start. The title and back labels use fixed text
 * indexes, and each role label uses the index at the same position in rolesTextIndexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsUI : MonoBehaviour
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text[] roles;
    [SerializeField]
    private int[] rolesTextIndexes;    
    [SerializeField]
    private Text back;

    void Start()
    {
        InitTexts();
    }

    private void InitTexts()
    {
        title.text = LoadUITexts.instance.GetTranslatedText(42);

        // rolesTextIndexes needs at least as many entries as roles, or the lookup goes out of
        // range.
        for(int i = 0; i < roles.Length; ++i)
        {
            roles[i].text = LoadUITexts.instance.GetTranslatedText(rolesTextIndexes[i]);
        }


        back.text = LoadUITexts.instance.GetTranslatedText(73);
    }
}
