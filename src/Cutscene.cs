/*
 * Runs a slide cutscene built from this object's CanvasGroup children, fading each in with DOTween
 * and playing a per-slide dialogue clip in the current language. ShowScene fades a slide in; on
 * completion HidePrevious hides the one before it and raises GameEvents.EndShowingCutsceneImage.
 * HideCurrent fades the slide out, or fades a cover image in, and EndCutscene then raises
 * EndHidingCutsceneImage. m_currentIndex, set by ShowScene, is used by every later step, and
 * HasNextScene tells callers when the slides run out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Cutscene : MonoBehaviour {
    /// <summary>
    /// Serialized, but Awake replaces it, so only the children found at runtime count.
    /// </summary>
    [SerializeField] private List<CanvasGroup> m_canvasGroups;

    [SerializeField] private UnityEngine.UI.Image finalFadeImage;
    [SerializeField] private AudioClip m_cutsceneTheme;
    [SerializeField] private GameObject m_dialogueGameObject;

    [SerializeField] private float m_speedShowImage = 0.5f;

    [SerializeField] private bool m_isEndGameCutscene;
    [SerializeField] private GameManager.States m_endState = GameManager.States.Playing;
    [SerializeField] private string m_scriptBeforeFadeOut;

    [SerializeField] private AudioClip audioBG;
    [Range(0f, 1f)] public float audioBGVolume = 1f;
    [SerializeField] private AudioClip[] audioListPt;
    [SerializeField] private AudioClip[] audioListEn;
    private int m_currentIndex;

    // Start is called before the first frame update
    void Awake()
    {
        m_canvasGroups = new List<CanvasGroup>();

        // Only direct children are scanned, in hierarchy order; children without a CanvasGroup are
        // skipped, so slide indices count only CanvasGroup children.
        foreach (Transform image in transform)
        {
            CanvasGroup canvasGroup = image.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                m_canvasGroups.Add(canvasGroup);
            }
        }
        
    }

    public GameManager.States GetEndState()
    {
        return m_endState;
    }

    /// <summary>
    /// Parents the buttons under the slide at m_currentIndex, so they appear and disappear with it.
    /// </summary>
    public void SetButtonAsChild(Transform buttonsTransform)
    {
        buttonsTransform.SetParent(m_canvasGroups[m_currentIndex].transform);
    }

    public string GetScriptNameBeforeFadeOut()
    {
        return m_scriptBeforeFadeOut;
    }

    public GameObject GetDialogueGameObject()
    {
        return m_dialogueGameObject;
    }

    public AudioClip GetCutsceneTheme()
    {
        return m_cutsceneTheme;
    }

    public void ShowScene(int index)
    {
        // During the final cutscene, index 6 fades out the current slide and leads to Credits
        // instead of showing a slide.
        if (NewCutscenesManager.isFinalCutscene && index == 6)
        {
            m_canvasGroups[m_currentIndex].DOFade (0f, m_speedShowImage).OnComplete(TemporaryEndGame);
            return;
        }

        AudioController.PlayTemporaryMusic(audioBG, true, audioBGVolume);

        // Language 1 uses the Portuguese clips, 2 English, and anything else falls back to
        // Portuguese; both clip arrays are indexed by slide index.
        switch (TranslationManager.language)
        {
            case 1:
                AudioController.PlayDialog(audioListPt[index]);
                break;

            case 2:
                AudioController.PlayDialog(audioListEn[index]);
                break;

            default:
                AudioController.PlayDialog(audioListPt[index]);
                break;
        }

        // Set before the fade so HidePrevious, run on completion, targets index-1; e.g. showing
        // slide 3 hides slide 2 once it is fully visible.
        m_currentIndex = index;
        m_canvasGroups[m_currentIndex].gameObject.SetActive(true);
        m_canvasGroups[m_currentIndex].DOFade (1f, m_speedShowImage).OnComplete(HidePrevious);
        
    }

    public void HidePrevious()
    {
        // Slide 0 has no predecessor; alpha is zeroed so a slide shown again fades in from
        // transparent.
        if (m_currentIndex >= 1)
        {
            m_canvasGroups[m_currentIndex - 1].gameObject.SetActive(false);
            m_canvasGroups[m_currentIndex - 1].alpha = 0;
        }

        GameEvents.EndShowingCutsceneImage();
    }

    public void HideCurrent()
    {
        // With a cover image the last slide stays under it until EndCutscene deactivates it once
        // the cover is opaque.
        if (finalFadeImage != null)
        {
            finalFadeImage.DOFade (1f, m_speedShowImage).OnComplete(EndCutscene);
        }
        else
        {
            m_canvasGroups[m_currentIndex].DOFade (0f, m_speedShowImage).OnComplete(EndCutscene);
        }
    }

    private void EndCutscene()
    {
        AudioController.StopDialogue();

        m_canvasGroups[m_currentIndex].gameObject.SetActive(false);
        GameEvents.EndHidingCutsceneImage(m_isEndGameCutscene);
    }

    public bool HasNextScene(int currentIndex)
    {
        // e.g. with 4 slides, index 2 returns true and index 3 returns false.
        return currentIndex + 1 < m_canvasGroups.Count;
    }

    public void TemporaryEndGame()
    {
        // Clearing isFinalCutscene makes later cutscenes take the normal path in ShowScene.
        AudioController.StopTemporaryMusic(false);

        NewCutscenesManager.isFinalCutscene = false;
        AudioController.StopDialogue();

        AudioController.StopTemporaryMusic(false);

        SceneManager.LoadScene("Credits");
    }
}
