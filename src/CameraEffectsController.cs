/*
 * Shakes the camera with a DOTween shake, and runs a focus effect that drains colour saturation
 * while raising vignette intensity each frame, then plays it back the other way. GameEvents drives
 * everything: handlers are added in OnEnable and removed in OnDisable. Init finds the "Cameras"
 * object, takes its two image effects and restores saved vignette settings unless the game is new.
 * FocusObject must record the baseline saturation, baseline vignette and direction before Update
 * starts stepping the effect. SetThisForSave and LoadStuff copy seven vignette fields to and from
 * SaveLoadManager as strings by reflection.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Reflection;
using System;
using System.Globalization;
using DG.Tweening;

public class CameraEffectsController : MonoBehaviour
{
    public enum Effects
    {
        FOCUS,
        NONE
    }

    public const string vignette = "vignette";
    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one stored here.
    /// </summary>
    public static CameraEffectsController instance = null;

    private VignetteAndChromaticAberration vignetteAndChromaticAberration;
    private ColorCorrectionCurves colorCorrection;
    
    private bool isShaking;
    private Transform mainCamera;

    [SerializeField]
    private float shakeDuration = 0.35f;
    [SerializeField]
    private float shakeStrength = 0.05f;

    [SerializeField]
    private GameObject focusCamera;
    [SerializeField]
    private FocusCameraObjects focusCameraObjs;
    [SerializeField]
    private float speedFocus = 1f;

    /// <summary>
    /// Values captured when focusing starts; they bound the clamps so the effect can return exactly
    /// to where it began.
    /// </summary>
    private float previousSaturation;
    private float previousVignette;

    private const float MAX_VIGNETTE_FOCUS = 0.45f;
    private const float MIN_SATURATION = 0f;

    /// <summary>
    /// Chosen so the vignette reaches its maximum in the same time the saturation reaches zero.
    /// </summary>
    private float vignetteShowSpeed;

    /// <summary>
    /// -1 drains saturation and raises the vignette; +1 reverses both.
    /// </summary>
    private int focusDir = -1;
    private string currentObjFocused = string.Empty;

    private Effects m_currentEffect = Effects.NONE;

    private void Awake()
    {
        instance = this;
        Init();
    }

    private void Update()
    {
        // Only the FOCUS state does per-frame work; every other state leaves the effects
        // untouched.
        switch (m_currentEffect)
        {
            case Effects.NONE:
                break;

            case Effects.FOCUS:

                ApplySaturation();
                ApplyFocusVignette();

                break;
        }
    }

    private void ApplySaturation()
    {
        // With speedFocus 1, deltaTime 0.02 and focusDir -1, a saturation of 1 becomes 0.98 this
        // frame.
        var newSaturation = colorCorrection.saturation + (Time.deltaTime * speedFocus * focusDir);

        // The upper bound is the baseline, so unfocusing stops exactly on it and the equality test
        // below can match.
        newSaturation = Mathf.Clamp(newSaturation, MIN_SATURATION, previousSaturation);
        colorCorrection.saturation = newSaturation;

        // Reaching the baseline means unfocusing has finished, so colour correction, the focused
        // object and the focus camera are all switched off.
        if (colorCorrection.saturation == previousSaturation)
        {
            colorCorrection.enabled = false;
            m_currentEffect = Effects.NONE;

            focusCameraObjs.UnfocusObject(currentObjFocused);
            currentObjFocused = string.Empty;
            focusCamera.SetActive(false);
        }
        else if (colorCorrection.saturation == 0f)
        {
            // Full desaturation only stops the stepping; the focus camera and focused object stay
            // active until an unfocus runs.
            m_currentEffect = Effects.NONE;
        }
    }

    private void ApplyFocusVignette()
    {
        // The vignette moves opposite to saturation, rising while saturation falls.
        float newIntensity = vignetteAndChromaticAberration.intensity + (Time.deltaTime * vignetteShowSpeed * focusDir * -1);

        // This keeps the intensity between the baseline taken at focus time and
        // MAX_VIGNETTE_FOCUS.
        newIntensity = Mathf.Clamp(newIntensity, previousVignette, MAX_VIGNETTE_FOCUS);
        vignetteAndChromaticAberration.intensity = newIntensity;
    }

    private void Init()
    {
        // Both image effects must sit on the object named "Cameras"; if it is absent, the effect
        // and camera references stay null.
        var insts = GameObject.Find("Cameras");

        if (insts != null)
        {
            mainCamera = insts.transform;

            vignetteAndChromaticAberration = insts.GetComponent<VignetteAndChromaticAberration>();
            colorCorrection = insts.GetComponent<ColorCorrectionCurves>();

            // Saved vignette settings are applied only when a game is being continued.
            if(!SaveLoadManager.IsCurrentGameNew())
            {
                LoadStuff();
            }
        }
    }

    /// <summary>
    /// Writes a public field of the vignette effect chosen by name, so the name must match a float
    /// field of that type.
    /// </summary>
    private void SetVignetteProperty(string propertyName, float value)
    {
        if(vignetteAndChromaticAberration != null)
        {
            Type type = typeof(VignetteAndChromaticAberration);
            FieldInfo vigetteIncestity = type.GetField(propertyName);
            
            vigetteIncestity.SetValue(vignetteAndChromaticAberration, value);
        }
    }

    private void SetProperty(string effect, string property, string value)
    {
        // Only the "vignette" effect name is handled; the value is parsed with float.Parse in the
        // invariant culture (the scripts write dot decimals), and other names are ignored.
        switch(effect)
        {
            case vignette:
                SetVignetteProperty(property, float.Parse(value, CultureInfo.InvariantCulture));
                break;
        }
    }

    private void OnEnable()
    {
        GameEvents.OnSetCameraEffectProperty += SetProperty;
        GameEvents.OnCameraFocusObject += StartFocusingObjt;
        GameEvents.OnShakeCamera += ShakeCamera;
        GameEvents.OnSetSaveData += SetThisForSave;
        GameEvents.OnLoadGame += LoadStuff;
    }

    private void OnDisable()
    {
        GameEvents.OnSetCameraEffectProperty -= SetProperty;
        GameEvents.OnCameraFocusObject -= StartFocusingObjt;
        GameEvents.OnShakeCamera -= ShakeCamera;
        GameEvents.OnSetSaveData -= SetThisForSave;
        GameEvents.OnLoadGame -= LoadStuff;
    }

    public void ShakeCamera()
    {
        // The isShaking check drops shake requests while a shake is still running; EndShake clears
        // it when the tween completes.
        if (!isShaking && mainCamera != null)
        {
            isShaking = true;
            var sequence = mainCamera.DOShakePosition(shakeDuration, shakeStrength).SetEase(Ease.InOutQuad)
                .OnComplete(EndShake);
        }
    }

    private void EndShake()
    {
        isShaking = false;
    }

    private void StartFocusingObjt(string objName, bool focus)
    {
        if (focus)
        {
            FocusObject(objName);
        }
        else
        {
            UnFocusObject(objName);
        }
    }

    private void FocusObject(string objName)
    {
        if (focusCamera != null && focusCameraObjs != null)
        {
            // A focus that arrives before the last one was undone keeps that one's baseline.
            if (currentObjFocused == string.Empty)
            {
                previousSaturation = colorCorrection.saturation;
                previousVignette = vignetteAndChromaticAberration.intensity;
            }
            currentObjFocused = objName;
            focusCamera.SetActive(true);
            focusCameraObjs.FocusObject(objName);
            // Colour correction is turned on here and turned off only when an unfocus finishes.
            colorCorrection.enabled = true;

            CalculateVignetteSpeed();
            focusDir = -1;

            m_currentEffect = Effects.FOCUS;
        }
    }

    private void CalculateVignetteSpeed()
    {
        // With previousSaturation 1 and previousVignette 0.15, xCatet is 0.3, so the speed is 0.3
        // × speedFocus: the vignette rises 0.3 while saturation falls by 1, and both finish after
        // 1 / speedFocus seconds.
        float yCatet = previousSaturation;
        float xCatet = MAX_VIGNETTE_FOCUS - previousVignette;

        vignetteShowSpeed = (xCatet / yCatet) * speedFocus;
    }

    /// <summary>
    /// Only flips the direction and restarts stepping; the object to unfocus is the one stored as
    /// currentObjFocused, and the teardown happens in ApplySaturation.
    /// </summary>
    private void UnFocusObject(string objName)
    {
        if (focusCamera != null && focusCameraObjs != null)
        {
            focusDir = 1;
            m_currentEffect = Effects.FOCUS;
        }
    }

    /// <summary>
    /// Restores seven vignette fields by reflection, parsing each saved string with float.Parse, so
    /// the keys must match those written in SetThisForSave.
    /// </summary>
    private void LoadStuff()
    {
        Type type = typeof(VignetteAndChromaticAberration);

        FieldInfo intensityField = type.GetField("intensity");
        intensityField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("intensity")));

        FieldInfo chromaticAberrationField = type.GetField("chromaticAberration");
        chromaticAberrationField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("chromaticAberration")));

        FieldInfo axialAberrationField = type.GetField("axialAberration");
        axialAberrationField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("axialAberration")));

        FieldInfo blurField = type.GetField("blur");
        blurField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("blur")));

        FieldInfo blurSpreadField = type.GetField("blurSpread");
        blurSpreadField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("blurSpread")));

        FieldInfo luminanceDependencyField = type.GetField("luminanceDependency");
        luminanceDependencyField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("luminanceDependency")));

        FieldInfo blurDistanceField = type.GetField("blurDistance");
        blurDistanceField.SetValue(vignetteAndChromaticAberration, float.Parse(SaveLoadManager.GetVignettePropertyValue("blurDistance")));
    }

    /// <summary>
    /// Stores each vignette field with ToString, in the form LoadStuff later reads back with
    /// float.Parse.
    /// </summary>
    private void SetThisForSave(bool autoSave)
    {
        Type type = typeof(VignetteAndChromaticAberration);

        FieldInfo intensityField = type.GetField("intensity");
        SaveLoadManager.SetVignettePropertyValue("intensity",intensityField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo chromaticAberrationField = type.GetField("chromaticAberration");
        SaveLoadManager.SetVignettePropertyValue("chromaticAberration", chromaticAberrationField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo axialAberrationField = type.GetField("axialAberration");
        SaveLoadManager.SetVignettePropertyValue("axialAberration", axialAberrationField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo blurField = type.GetField("blur");
        SaveLoadManager.SetVignettePropertyValue("blur", blurField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo blurSpreadField = type.GetField("blurSpread");
        SaveLoadManager.SetVignettePropertyValue("blurSpread", blurSpreadField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo luminanceDependencyField = type.GetField("luminanceDependency");
        SaveLoadManager.SetVignettePropertyValue("luminanceDependency", luminanceDependencyField.GetValue(vignetteAndChromaticAberration).ToString());

        FieldInfo blurDistanceField = type.GetField("blurDistance");
        SaveLoadManager.SetVignettePropertyValue("blurDistance", blurDistanceField.GetValue(vignetteAndChromaticAberration).ToString());
    }
}
