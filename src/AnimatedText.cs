/*
 * Shows the translated text for textIndex when the object starts. After that, one dot is appended
 * every speedAnim seconds, and the bare text comes back after three dots, so the label cycles
 * through zero to three trailing dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedText : MonoBehaviour
{
    [SerializeField]
    private Text animatedText;
    [SerializeField]
    private float speedAnim = 0.5f;
    [SerializeField]
    public int textIndex = 29;
    private float currentTime;
    private int counter;

    private string translatedLoading;

    void Start()
    {
        translatedLoading = LoadUITexts.instance.GetTranslatedText(textIndex);
        animatedText.text = translatedLoading;
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= speedAnim)
        {
            currentTime = 0;
            ++counter;
            // counter runs 1, 2, 3 and adds a dot each time. The fourth tick resets it to 0 and
            // restores the text without dots.
            if(counter < 4)
            {
                animatedText.text += '.';
            }
            else
            {
                counter = 0;
                animatedText.text = translatedLoading;
            }
        }
    }
}
