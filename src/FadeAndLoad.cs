/*
 * Handles the fade into the loading screen and the scene load. Begin, called directly or through
 * OnLoadSave, fades fadeImage to opaque over one second. CompleteFade then raises EndFade, and
 * ShowBgLoading receives it through OnFadeEnded, hides the previous menu and fades in the loading
 * background. When that fade ends, sceneToLoad is loaded asynchronously. The event subscriptions
 * exist only while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class FadeAndLoad : MonoBehaviour
{
    public CanvasGroup bgLoad;
    [SerializeField]
    private Image fadeImage;
    public LoadScenesNamesXML scenesNames;
    public GameObject previousMenu;
    public int sceneToLoad = 1;
    public Toggle[] toggles;

    public float fadeBGSpeed = 1f;

    private void OnEnable()
    {
        GameEvents.OnFadeEnded += ShowBgLoading;
        GameEvents.OnLoadSave += Begin;
    }

    private void OnDisable()
    {
        GameEvents.OnFadeEnded -= ShowBgLoading;
        GameEvents.OnLoadSave -= Begin;
    }

    private void Awake()
    {
        InputController.Initialize();
    }

    /// <summary>
    /// Scene ids start at 1, because toggles is indexed by sceneToLoad - 1. The id is stored under
    /// the SceneId key.
    /// </summary>
    private void ToggleAndSave(bool toggle = true, bool save = true)
    {
        if (toggle)
        {
            toggles[sceneToLoad - 1].isOn = true;
        }

        if (save)
        {
            PlayerPrefs.SetInt("SceneId", sceneToLoad);
            PlayerPrefs.Save();
        }
    }

    // Inicia o Efeito que aumenta a imagem preta na tela
    public void Begin()
    {
        FadeScreen(1, 1f);
    }

    // Exibe imagem de carregando
    private void ShowBgLoading(int alpha)
    {
                
        previousMenu.SetActive(false);
        
        bgLoad.transform.parent.gameObject.SetActive(true);
        fadeImage.enabled = false;
        // The loading background fades to full opacity before Load starts the scene change.
        bgLoad.DOFade(1f, fadeBGSpeed).OnComplete(Load);
        SaveLoadManager.MarkSceneAsLoaded();


    }

    //Puxa a mesma rotina de LoadScene
    void Load()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Loads by build index and yields each frame until the operation is done.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneToLoad);

        while (!asyncOperation.isDone)
        {
            yield return null;
        }
    }

    public void SetCurrentSceneToLoad(int id)
    {
        sceneToLoad = id;
        // Saves the chosen id without changing any toggle.
        ToggleAndSave(false);
    }

    public void FadeScreen(float alpha, float duration = 1f)
    {
        if (fadeImage != null)
        {
            fadeImage.enabled = true;
            fadeImage.DOFade(alpha, duration).OnComplete(CompleteFade);
        }
    }

    private void CompleteFade()
    {
        // Alpha is compared exactly, and the cast below truncates it, so only a fully opaque image
        // reports 1. For example, an alpha of 0.5 is sent as 0.
        if(fadeImage.color.a == 0)
        {
            fadeImage.enabled = false;
        }
        GameEvents.EndFade((int)fadeImage.color.a);

    }
}
