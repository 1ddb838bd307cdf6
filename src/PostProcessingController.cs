/*
 * Finds the first PostProcessVolume in the scene on Awake and takes its ColorGrading settings on
 * Start. SetSaturationPercentage then drives saturation from a 0 to 1 value.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessingController : MonoBehaviour
{
    PostProcessVolume postProcessVolume;
    ColorGrading colorGrading;

    float initialSaturation;
    private void Awake()
    {
        postProcessVolume = FindObjectOfType<PostProcessVolume>();
    }
    // Start is called before the first frame update
    void Start()
    {
        postProcessVolume.profile.TryGetSettings(out colorGrading);
        initialSaturation = colorGrading.saturation.value;
    }

    public void SetSaturationPercentage(float value)
    {
        // Clamped and inverted: 1 gives -10, 0.5 gives -35 and 0 gives -60.
        value = 1 - Mathf.Clamp(value, 0, 1);
        colorGrading.saturation.value = -50 * value -10;
    }
}
