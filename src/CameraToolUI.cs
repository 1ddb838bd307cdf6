/*
 * Live tuning panel for a CameraControlBradenor. Awake makes this the static Instance, wires every
 * control's change event to write into CameraControl, then copies the camera's current values into
 * the controls; because of that order, the initial copy also runs through the listeners. Edits
 * therefore reach the camera as soon as they are typed, while Save only writes the controls'
 * current texts to a JSON file. Showing and hiding the tooltip are supplied to the hover container
 * base class through the two overrides.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CameraToolUI : TooltipleHoverDisplayableContainer
{
    /// <summary>
    /// Set in Awake with no check, so if several panels exist the last one to wake is the one
    /// stored.
    /// </summary>
    public static CameraToolUI Instance = null;

    public GameObject ToolTip;
    /// <summary>
    /// Every control reads from and writes to this object, so it must be assigned before Awake.
    /// </summary>
    public CameraControlBradenor CameraControl;

    public Toggle CameraSmooth;
    public InputField SmoothMaxSpeed;
    public InputField AngleToStartRotate;
    public InputField BaseDistance;
    public InputField TargetZThreshold;
    public InputField TargetOffsetY;
    public InputField GroundAndWallMinDist;
    public InputField RayDist;
    public InputField SQRTHOrbitSmoothRotating;
    public InputField SQRTVOrbitSmoothRotating;
    public InputField SQRTVApproximationSmooth;

    public InputField VerticalVariationSpeed;
    public InputField XSmooth;
    public InputField YSmooth;
    public InputField HorizontalSpeed;
    public InputField VerticalSpeed;

    private void Awake()
    {
        Instance = this;

        InitEvents();
        InitValues();
    }

    /// <summary>
    /// Writes every control's value as a quoted string, the toggle as bool.ToString ("True" or
    /// "False"), to camera_settings.json in the persistent data folder, replacing any earlier file.
    /// Texts are written as typed, including text that failed to parse and never reached the
    /// camera.
    /// </summary>
    public void Save()
    {
        string filePath = Path.Combine(Application.persistentDataPath, "camera_settings.json");
        
        // The JSON keys are the control names, which differ from CameraControl's field names in
        // places, such as SQRTVApproximationSmooth against sqrtVAproximationSmooth.
        string json = "{ \"CameraSmooth\": \"" + this.CameraSmooth.isOn +
"\", \"SmoothMaxSpeed\": \"" + this.SmoothMaxSpeed.text +
"\", \"AngleToStartRotate\": \"" + this.AngleToStartRotate.text +
"\", \"BaseDistance\": \"" + this.BaseDistance.text +
"\", \"TargetZThreshold\": \"" + this.TargetZThreshold.text +
"\", \"TargetOffsetY\": \"" + this.TargetOffsetY.text +
"\", \"GroundAndWallMinDist\": \"" + this.GroundAndWallMinDist.text +
"\", \"RayDist\": \"" + this.RayDist.text +
"\", \"SQRTHOrbitSmoothRotating\": \"" + this.SQRTHOrbitSmoothRotating.text +
"\", \"SQRTVOrbitSmoothRotating\": \"" + this.SQRTVOrbitSmoothRotating.text +
"\", \"SQRTVApproximationSmooth\": \"" + this.SQRTVApproximationSmooth.text +
"\", \"VerticalVariationSpeed\": \"" + this.VerticalVariationSpeed.text +
"\", \"XSmooth\": \"" + this.XSmooth.text +
"\", \"YSmooth\": \"" + this.YSmooth.text +
"\", \"HorizontalSpeed\": \"" + this.HorizontalSpeed.text +
"\", \"VerticalSpeed\": \"" + this.VerticalSpeed.text + "\" }";
              
        File.WriteAllText(filePath, json);
        Debug.Log("Save camera_settings path: " + filePath);

    }

    /// <summary>
    /// Because InitEvents has already run, setting each text fires its listener and parses the
    /// value back into CameraControl; both ToString and TryParse use the current culture, so the
    /// decimal separator survives the round trip.
    /// </summary>
    void InitValues()
    {
        CameraSmooth.isOn = CameraControl.smoothMove;

        SmoothMaxSpeed.text = CameraControl.smoothMaxSpeed.ToString();
        AngleToStartRotate.text = CameraControl.angleToStartRotate.ToString();
        BaseDistance.text = CameraControl.baseDistance.ToString();
        TargetZThreshold.text = CameraControl.targetZThreshold.ToString();
        // Only the y component of the offset is shown.
        TargetOffsetY.text = CameraControl.targetOffset.y.ToString();
        GroundAndWallMinDist.text = CameraControl.groundWallDistance.ToString();
        RayDist.text = CameraControl.rayDist.ToString();
        SQRTHOrbitSmoothRotating.text = CameraControl.sqrtHOrbitSmoothRotating.ToString();
        SQRTVOrbitSmoothRotating.text = CameraControl.sqrtVOrbitSmoothRotating.ToString();
        SQRTVApproximationSmooth.text = CameraControl.sqrtVAproximationSmooth.ToString();

        VerticalVariationSpeed.text = CameraControl.verticalVariationSpeed.ToString();
        XSmooth.text = CameraControl.xSmooth.ToString();
        YSmooth.text = CameraControl.ySmooth.ToString();
        HorizontalSpeed.text = CameraControl.horizontalSpeed.ToString();
        VerticalSpeed.text = CameraControl.verticalSpeed.ToString();
    }

    void InitEvents()
    {
        // Each text listener below copies the value only when float.TryParse succeeds, so partial
        // input such as "" or "-" leaves the last good value in place.
        CameraSmooth.onValueChanged.AddListener((bool value) =>
        {
            CameraControl.smoothMove = value;
        });

        SmoothMaxSpeed.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.smoothMaxSpeed = newValue;
        });

        AngleToStartRotate.onValueChanged.AddListener((string value) =>
        {

            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.angleToStartRotate = newValue;
        });

        BaseDistance.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.baseDistance = newValue;
        });

        TargetZThreshold.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.targetZThreshold = newValue;
        });

        TargetOffsetY.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            // Replaces the whole offset with (0, y, 0), so any x or z the camera had is dropped,
            // including when InitValues writes this text at startup.
            if (float.TryParse(value, out newValue))
                CameraControl.targetOffset = new Vector3(0f, newValue, 0f);
        });

        GroundAndWallMinDist.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.groundWallDistance = newValue;
        });

        RayDist.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.rayDist = newValue;
        });

        SQRTHOrbitSmoothRotating.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.sqrtHOrbitSmoothRotating = newValue;
        });

        SQRTVOrbitSmoothRotating.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.sqrtVOrbitSmoothRotating = newValue;
        });

        SQRTVApproximationSmooth.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.sqrtVAproximationSmooth = newValue;
        });






        VerticalVariationSpeed.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.verticalVariationSpeed = newValue;
        });

        XSmooth.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.xSmooth = newValue;
        });

        YSmooth.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.ySmooth = newValue;
        });

        HorizontalSpeed.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.horizontalSpeed = newValue;
        });

        VerticalSpeed.onValueChanged.AddListener((string value) =>
        {
            float newValue;
            if (float.TryParse(value, out newValue))
                CameraControl.verticalSpeed = newValue;
        });


    }

    public override void DisplayTooltip(string text)
    {
        // Passing true finds the Text even while the tooltip object is inactive, which it stays
        // until SetActive below.
        var toolTipText = ToolTip.GetComponentInChildren<Text>(true);
        toolTipText.text = text;
        ToolTip.SetActive(true);
    }

    public override void HideTooltip()
    {
        // The last tooltip text stays in place until the next DisplayTooltip overwrites it.
        ToolTip.SetActive(false);
    }
}
