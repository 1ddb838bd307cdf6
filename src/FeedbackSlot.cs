using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// One notice row of FeedbackUI: it fades in, stays showTime seconds, fades out and is destroyed.
public class FeedbackSlot : MonoBehaviour
{
    [SerializeField] protected Text description;
    [SerializeField] private CanvasGroup group;
    [SerializeField] private float showTime = 3f;
    [SerializeField] private float fadeTime = 0.5f;

    public virtual void Init(string pDescription)
    {
        description.text = pDescription;
    }

    public virtual void Init(string pDescription, int pQuantity, Sprite icon)
    {
        description.text = pDescription;
    }

    void Start()
    {
        group.alpha = 0f;
        group.DOFade(1f, fadeTime);
        group.DOFade(0f, fadeTime).SetDelay(fadeTime + showTime).OnComplete(() => Destroy(gameObject));
    }
}
