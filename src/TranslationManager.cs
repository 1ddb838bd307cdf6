/*
 * Holds the active language as a static code, Portuguese by default. Steam's "portuguese" maps to
 * LANG_PT and every other value to LANG_ENG, so LANG_ESP is never chosen here.
 */
using UnityEngine;

public class TranslationManager : MonoBehaviour
{

    public const int LANG_PT = 1;
    public const int LANG_ENG = 2;
    public const int LANG_ESP = 3;


    public static int language = 1;

    //Pega a lingua que esta no steam
    public static void SetLanguageFromSteam( )
    {

        switch (SteamArida.Language)
        {
            case "portuguese":
                TranslationManager.language = TranslationManager.LANG_PT;
                break;
            default:
                TranslationManager.language = TranslationManager.LANG_ENG;
                break;
        }
    }
    

}
