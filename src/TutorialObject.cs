using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// One tutorial pop-up of TutorialSystem: its text from LoadPopupTutorialXML; once it has faded in,
// the confirm key closes it through TutorialSystem.Hide.
public class TutorialObject : MonoBehaviour
{
    public int popupId;
    public Text text;
    public CanvasGroup group;
    public float fadeTime = 0.5f;

    private bool canInteract;

    public void FadeIn()
    {
        text.text = LoadPopupTutorialXML.instance.GetTranslatedPopup(popupId, TranslationManager.language);
        canInteract = false;
        group.alpha = 0f;
        group.DOKill();
        group.DOFade(1f, fadeTime).OnComplete(TutorialSystem.instance.EnableInteraction);
    }

    public void EnableInteraction()
    {
        canInteract = true;
    }

    void Update()
    {
        if (canInteract && (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return) ||
            InputController.HasJoystick() && InputController.GetKeyDown(InputController.A_BUTTON)))
        {
            canInteract = false;
            TutorialSystem.instance.Hide();
        }
    }
}
