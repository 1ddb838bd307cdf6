/*
 * Picks a random sprite, shows it and saves its index under LoadImage_Index, so LoadChosenImage
 * can later show the same one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickRandomImage : MonoBehaviour {
    [SerializeField]
    private Sprite[] possibleImages;
    [SerializeField]
    private Image imageToChange;

    private void Awake() {
        // The integer overload excludes the upper bound, so i is always a valid index.
        int i = Random.Range(0, possibleImages.Length);
        PlayerPrefs.SetInt("LoadImage_Index", i);
        PlayerPrefs.Save();
        imageToChange.sprite = possibleImages[i];
    }
}
