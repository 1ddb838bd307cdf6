/*
 * Keeps a set of language toggles in step with TranslationManager.language and saves a chosen
 * language to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleLanguage : MonoBehaviour
{
	/* 0 -> portugues
	 * 1 -> ingles
	 * 2 -> espanhol
	 */
	public Toggle[] toggles;

	private void Awake() {
        for (int i = 0; i < toggles.Length; i++) {
			toggles[i].isOn = false;
		}

		if (toggles.Length > 0) {
			// Toggles are 0-based while language is 1-based; e.g. language 2 turns on toggles[1].
			toggles[TranslationManager.language-1].isOn = true;
		}
    }


	/// <summary>
	/// Takes the 1-based value and stores it under the Language key.
	/// </summary>
	public void SwitchLanguage(int language)
    {
		TranslationManager.language = language;
		PlayerPrefs.SetInt("Language", language);
		PlayerPrefs.Save();
    }

}
