/*
 * Holds localized labels for interaction prompts as parallel string arrays, one per language,
 * indexed by the interaction ids listed below. Initialize must run before GetTranslation, which
 * picks the array using the 1-based TranslationManager.language.
 */
using System.Collections.Generic;
using UnityEngine;


public class InteractionsTranslations
{
	/// <summary>
	/// Order matters: position n holds the language whose TranslationManager.language value is n+1.
	/// </summary>
	static List<string[]> translations;

	// ids
	/*
	    0: Coletar,
        1: Falar,
        2: Observar,
        3: Alimentar,
        4: Ordenhar,
        5: Encher pote,
        6: Acender tocha,
        7: Cozinhar,
        8: Cavar,
        9: Dormir,
        10: Entrar,
        11: Retirar papel,
        12: Pegar carvão,
        13: Abrir,
        14: Subir,
        15: Descer
	*/
    static string[] interactions_pt =new string[] {"Coletar","Falar","Observar","Alimentar","Ordenhar","Encher pote",
                                            "Acender tocha","Cozinhar","Cavar","Dormir","Entrar","Retirar papel","Pegar carvão",
                                            "Abrir", "Subir", "Descer"};
    /// <summary>
    /// Each array must keep the same length and id order as the Portuguese one, since a single
    /// index is used across all of them.
    /// </summary>
    static string[] interactions_en =new string[] {"Collect","Talk","Observ","Feed","Milk","Fill bottle",
                                            "Light torch","Cook","Dig","Sleep","Go inside","Remove paper","Get coal",
                                            "Open", "Upstairs", "Downstairs"};
    static string[] interactions_es =new string[] {"Collect","Talk","Observar","Alimentar","Ordenhar","Encher pote",
                                            "Acender tocha","Cozinhar","Cavar","Dormir","Entrar","Retirar papel","Pegar carvão",
                                            "Abrir", "Subir", "Descer"};
    
	
	/// <summary>
	/// Builds a new list on each call rather than appending, so repeated calls do not add duplicate
	/// entries.
	/// </summary>
	public static void Initialize(){
		translations = new List<string[]>();
		translations.Add(interactions_pt);
		translations.Add(interactions_en);
		translations.Add(interactions_es);
	}
	/// <summary>
	/// e.g. language 2 with index 8 reads translations[1][8], which is "Dig".
	/// </summary>
	public static string GetTranslation(int index){
		return translations[TranslationManager.language-1][index];
	}

}
