/*
 * Drives screen-wide visual effects through a single static instance: a full-screen fade image,
 * HUD canvas-group fading, sliding vignette bars, a saving icon and a place-found banner. Awake
 * makes the fade image opaque, and Start waits until the end of the first frame and then fades it
 * out unless the save says the game is new. Each screen fade ends by raising GameEvents.EndFade.
 * HUD fading is stepped frame by frame in Update from the shared alphaHud and fadeDir fields that
 * FadeUI sets. The other effects use DOTween tweens with OnComplete callbacks and Invoke delays to
 * chain fade-in, hold and fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EffectsManager : MonoBehaviour
{
    public static EffectsManager instance;

    [SerializeField]
    private Image fadeImage;

    /// <summary>
    /// Index 0 is the notifications group; the last element is faded by Update only while
    /// hidingForPause is set.
    /// </summary>
    public CanvasGroup[] hudGroups;
    int fadeDir = 1;
    float alphaHud = 1;
    public float fadeHudSpeed = 3f;
    public float vignetteSpeed = 0.3f;
    public float rateAnimation = 2f;

    [SerializeField]
    private CanvasGroup placeFound;
    [SerializeField]
    private Text placeFoundName;
    [SerializeField]
    private Text placeFoundAridity;
    [SerializeField]
    private float pFoundFadeDuration = 1f;
    [SerializeField]
    private float pFoundWaitToFadeOut = 2f;

    private bool fadingUI = false;
    public RectTransform topVignette;
    public RectTransform bottomVignette;
    public float focusFadeSpeed;
    public float enableAnimSpeed;
    private bool hidingForPause = false;

    [SerializeField]
    private CanvasGroup savingIcon;

    private bool m_isShowingVignette = false;

    // Use this for initialization
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Starts the fade image fully opaque, so the screen stays covered until Start or another
        // caller fades it.
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, 1);
        fadeImage.enabled = true;
    }

    /// <summary>
    /// Fade the screen in when the current game is not new.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            FadeScreen(0);
        }
    }

    void Update()
    {
        if (fadingUI)
        {
            alphaHud += fadeDir * fadeHudSpeed * Time.deltaTime;
            alphaHud = Mathf.Clamp01(alphaHud);
            // Leaves out the last HUD group unless hiding for pause. With four groups, indices 0
            // to 2 are faded normally and 0 to 3 during a pause.
            int hudsGsToCheck = hudGroups.Length - 1;
            if (hidingForPause) { hudsGsToCheck++; }
            for (int i = 0; i < hudsGsToCheck; i++)
            {
                // A group only moves toward the target. Fading in raises groups that are below
                // alphaHud, and fading out lowers groups that are above it, so no group jumps the
                // other way.
                if ((fadeDir == 1 && alphaHud > hudGroups[i].alpha) || fadeDir == -1 && alphaHud < hudGroups[i].alpha)
                {
                    hudGroups[i].alpha = alphaHud;
                }
            }
            // With fadeHudSpeed 3 and 0.1 s frames, alphaHud goes 1, 0.7, 0.4, 0.1, then clamps to
            // 0, which ends the fade and clears the pause flag.
            if (alphaHud == 0 || alphaHud == 1)
            {
                fadingUI = false;
                hidingForPause = false;
            }
        }
    }

    public void FadeUI(bool fadeIn)
    {
        if (hudGroups.Length > 0)
        {
            if (fadeIn)
            {
                fadeDir = 1;
                InteractName.instance.ShowAgain();
                StatsMasks.instance.ShowStatsEffects();
            }
            else
            {
                fadeDir = -1;
                InteractName.instance.TemporaryHide();
                StatsMasks.instance.HideStatsEffects();
            }
            fadingUI = true;
        }
    }

    public void FadeWithBlur(bool fadeIn, CameraViewTexture camViewTexture)
    {
        FadeUI(fadeIn);
        if (!fadeIn)
        {
            camViewTexture.ScreenShotPauseScreen();
        }
    }

    public void HideUI()
    {
        // Snaps every group, including the last one, to 0 at once without touching fadingUI.
        alphaHud = 0;
        for (int i = 0; i < hudGroups.Length; i++)
        {
            hudGroups[i].alpha = alphaHud;
        }
    }

    public void HideAllForPause()
    {
        hidingForPause = true;
        FadeUI(false);
    }

    public void ShowAfterPause()
    {
        // Set when showing as well, so Update also fades the last group back in.
        hidingForPause = true;
        FadeUI(true);
    }

    public void ShowVignette()
    {
        // Only the top tween has an OnComplete, so EndVignetteEffect fires once per show or hide.
        topVignette.DOAnchorPosY(0, vignetteSpeed, false).OnComplete(VignetteVisible);
        bottomVignette.DOAnchorPosY(0, vignetteSpeed, false);
        m_isShowingVignette = true;
    }

    private void VignetteVisible()
    {
        GameEvents.EndVignetteEffect(true);
    }

    private void VignetteInvisible()
    {
        GameEvents.EndVignetteEffect(false);
    }

    public void HideVignette()
    {
        // Slides the bars off-screen by 148.6 units in each direction, taking 0.2 s longer than
        // showing them.
        topVignette.DOAnchorPosY(148.6f, vignetteSpeed + 0.2f, false).OnComplete(VignetteInvisible);
        bottomVignette.DOAnchorPosY(-148.6f, vignetteSpeed + 0.2f, false);
        m_isShowingVignette = false;
    }

    public bool IsShowingVignette()
    {
        return m_isShowingVignette;
    }

    public void ShowNotificationGroup(bool value)
    {
        hudGroups[0].alpha = (value) ? 1 : 0;    //0 is the notifications group     //value: true = show
    }

    public void ShowSavingIcon()
    {
        if (savingIcon != null)
        {
            // Cancelling the pending hide and killing running tweens lets repeated saves restart
            // the cycle: a 0.5 s fade-in, a 3 s hold, then a 0.5 s fade-out.
            CancelInvoke("HideSavingIcon");
            savingIcon.DOKill();
            savingIcon.DOFade(1, 0.5f).OnComplete(WaitAndHideSavingIcon);
        }
    }

    private void WaitAndHideSavingIcon()
    {
        Invoke("HideSavingIcon", 3f);
    }

    private void HideSavingIcon()
    {
        savingIcon.DOFade(0, 0.5f);
    }

    /// <summary>
    /// Show Aridity value.
    /// </summary>
    /// <param name="aridity"></param>
    private void ShowAridityText(int aridity)
    {
        placeFoundAridity.text = LoadUITexts.instance.GetTranslatedText(101) + aridity;    //101 = Aridity: 
        placeFoundAridity.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hide Aridity text.
    /// </summary>
    private void HideAridityText()
    {
        placeFoundAridity.text = string.Empty;
        placeFoundAridity.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the place found ui.
    /// </summary>
    public void ShowPlaceFoundUI(string placeName, int aridity)
    {
        placeFoundName.text = placeName;

        // Aridity is shown only when it is above 0 and the EnableAridity save flag is set;
        // otherwise any earlier value is cleared.
        if (aridity > 0)
        {
            if(SaveLoadManager.GetBool("EnableAridity"))
            {
                ShowAridityText(aridity);
            }
            else
            {
                HideAridityText();
            }
        }
        else
        {
            HideAridityText();
        }

        // With the defaults, the banner fades in over 1 s, holds for 2 s, then fades out over 1 s.
        // Cancelling first restarts that timing for each new place.
        CancelInvoke("HideFlaceFoundUI");
        placeFound.DOKill();
        placeFound.DOFade(1, pFoundFadeDuration).OnComplete(WaitAndFadeOutPlaceFoundUI);
    }

    /// <summary>
    /// Used for the animation. Delay and call the hide function.
    /// </summary>
    private void WaitAndFadeOutPlaceFoundUI()
    {
        Invoke("HideFlaceFoundUI", pFoundWaitToFadeOut);
    }

    /// <summary>
    /// Hides the flace found ui.
    /// </summary>
    public void HideFlaceFoundUI()
    {
        placeFound.DOFade(0, pFoundFadeDuration);
    }

    /// <summary>
    /// Fade the fade image.
    /// </summary>
    /// <param name="alpha"></param>
    public void FadeScreen(float alpha, float duration = 1f)
    {
        if (fadeImage != null)
        {
            //Enable the fade raw image before the fading. 
            //Its very important cause when its disabled, the loading screen can't do anything.
            fadeImage.enabled = true;
            fadeImage.DOKill();
            fadeImage.DOFade(alpha, duration).OnComplete(CompleteFade);
        }
    }

    /// <summary>
    /// After the color is Zero on alpha, disable the fade raw image.
    /// </summary>
    private void CompleteFade()
    {
        if (fadeImage.color.a == 0)
        {
            fadeImage.enabled = false;
        }
        // The cast truncates, so only a fully opaque image reports 1; a fade to 0.5 would report
        // 0.
        GameEvents.EndFade((int)fadeImage.color.a);
    }
}
