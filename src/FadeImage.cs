/*
 * When fadeOnAwake is set, enabling the object fades a CanvasGroup in to 1 (with waitToStart, that
 * step is skipped), waits waitTime, and fades it out to 0. Stop then raises
 * GameEvents.CallNextStep and deactivates or destroys objects. fadeSpeed is used as the tween
 * duration in seconds.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class FadeImage : MonoBehaviour
{
    [SerializeField]
    private bool fadeOnAwake = false;
    [SerializeField]
    private bool waitToStart = false;
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private bool destroyCanvas = false;
    [SerializeField]
    private GameObject canvasToDestroy;
    [SerializeField]
    private float fadeSpeed = 1f;
    [SerializeField]
    private bool fadeOut = true;
    [SerializeField]
    private float waitTime = 1f;
    [SerializeField]
    private bool deactivateObj = true;

    private void OnEnable()
    {
        if (fadeOnAwake)
        {
            if (waitToStart)
            {
                StartCoroutine(Wait());
            }
            else
            {
                StartFading();
            }
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(waitTime);
        canvasGroup.DOFade(0, fadeSpeed).OnComplete(VerifyNextAction);
    }

    void VerifyNextAction()
    {
        // Reached after each tween; at 1 with fadeOut false, the group simply stays visible and
        // nothing follows.
        if (canvasGroup.alpha == 1)
        {
            if (fadeOut)
            {
                StartCoroutine(Wait());
            }
        }
        else if (canvasGroup.alpha == 0)
        {
            Stop();
        }
    }

    void StartFading()
    {
        canvasGroup.DOFade(1, fadeSpeed).OnComplete(VerifyNextAction);
    }

    void Stop()
    {
        CancelInvoke();
        GameEvents.CallNextStep();
        if (deactivateObj)
        {
            gameObject.SetActive(false);
        }
        if (destroyCanvas)
        {
            // Destroys the separately assigned canvasToDestroy object, not necessarily this one.
            Destroy(canvasToDestroy);
        }
    }
}
