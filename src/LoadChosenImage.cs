/*
 * Shows the sprite whose index was saved under LoadImage_Index, or the first sprite when none was
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadChosenImage : MonoBehaviour {
    [SerializeField]
    private Sprite[] possibleImages;
    [SerializeField]
    private Image imageToChange;

    private void Awake() {
        var i = PlayerPrefs.GetInt("LoadImage_Index", 0);
        imageToChange.sprite = possibleImages[i];
    }
}
