/*
 * Runs a language settings tab with one toggle per language, where slot indices 0, 1 and 2 map to
 * language numbers 1, 2 and 3. On enable it checks the toggle for the stored language, then runs
 * the base setup. The action or confirm keys pick the language under the current slot. Check
 * handles a toggle turned on directly. Every pick stores the language, saves it and raises the
 * language-change event.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How the languages tab has to work
/// </summary>
public class LanguagesTab : SettingsTab {

    [SerializeField] private Toggle ptToggle;
    [SerializeField] private Toggle engToggle;
    [SerializeField] private Toggle neToggle;

    protected void OnEnable() {
        // The language number is 1-based, so subtracting 1 gives 0 to 2. Any other value matches
        // no case and no toggle is checked.
        switch (TranslationManager.language-1) {
            case 0 :
            CheckPTLang();    
            break;

            case 1 :
            CheckENGLang();
            break;

            case 2 : 
            CheckNELang();
            break;
        }

        base.OnEnable();
    }

    /// <summary>
    /// Verifies if the current language toggle should be checked or not
    /// </summary>
    protected override void VerifySpecificTabInputs(bool hasJoystick) {
        bool shouldChangeToggle = false;
        // && binds tighter than ||, so E or Return always count, while the joystick action button
        // counts only when a joystick is present.
        if (hasJoystick && InputController.GetKeyDown(InputActions.ACTION_RIGHT) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
            shouldChangeToggle = true;

        if (shouldChangeToggle) {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG);
            switch (currentSlotIndex) {
                case 0:
                CheckPTLang();
                break;
                case 1:
                CheckENGLang();
                break;
                case 2:
                CheckNELang();
                break;
            }
        }
    }

    public void Check(Toggle t) {
        if (t.isOn) {
            // The toggle's GameObject name must be the language number as digits, or int.Parse
            // throws.
            int index = int.Parse(t.name);

            // Saving and the change event are skipped when the language is already the current
            // one.
            if (index != TranslationManager.language) {
                TranslationManager.language = int.Parse(t.name);
                SaveLoadManager.SaveLanguage();
                GameEvents.ChangeLanguage();
            }
        }
    }

    /// <summary>
    /// Unlike Check, these methods save and raise the change event even when the language did not
    /// change.
    /// </summary>
    private void CheckPTLang() {
        ptToggle.isOn = true;
        TranslationManager.language = 1;
        SaveLoadManager.SaveLanguage();
        GameEvents.ChangeLanguage();
    }

    private void CheckENGLang() {
        engToggle.isOn = true;
        TranslationManager.language = 2;
        SaveLoadManager.SaveLanguage();
        GameEvents.ChangeLanguage();
    }

    private void CheckNELang() {
        neToggle.isOn = true;
        TranslationManager.language = 3;
        SaveLoadManager.SaveLanguage();
        GameEvents.ChangeLanguage();
    }
}
