/*
 * Runtime tuning panel for the player's movement values: Awake copies the PlayerControls numbers
 * into input fields, and each field edit that parses as a float is written straight back to
 * PlayerControls. Save writes the current field texts to a JSON file under persistentDataPath, and
 * the tooltip overrides show or hide a shared tooltip object.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlsToolUI : TooltipleHoverDisplayableContainer 
{
    public static PlayerControlsToolUI Instance = null;

    public GameObject ToolTip;

    public PlayerControls PlayerControls;

    public InputField Ignite;
    public InputField IgniteSpeed;
    public InputField RotateTorwardSpeed;
    public InputField Acceleration;
    public InputField AccelerationSpeed;
    public InputField DirectionLerpSpeed;

    private void Awake()
    {
        Instance = this;
        // Looks up the scene object named Player; the log covers an object that has no
        // PlayerControls component.
        PlayerControls = GameObject.Find("Player").GetComponent<PlayerControls>();
        if (PlayerControls == null) {
            Debug.Log("ATRIBUIR REFERENCIA PARA O PLAYER CONTROLS DO pLAYERcONTROLSuI");
        }
        // Listeners are attached before the fields are filled, so filling them also sends each
        // initial value back through its listener into PlayerControls.
        InitEvents();
        InitValues();
    }

    public void Save()
    {
        // The same file is overwritten on each save.
        var path = Path.Combine(Application.persistentDataPath, "player_control_settings.json");
        // Each value is stored as a JSON string holding the raw field text, not as a number.
        var values = "{ \"Ignite\": \"" + Ignite.text +
                     "\", \"IgniteSpeed\": \"" + IgniteSpeed.text +
                     "\", \"RotateTorwardSpeed\": \"" + RotateTorwardSpeed.text +
                     "\", \"Acceleration\": \"" + Acceleration.text +
                     "\", \"AccelerationSpeed\": \"" + AccelerationSpeed.text +
                     "\", \"DirectionLerpSpeed\": \"" + DirectionLerpSpeed.text + "\" }";

        File.WriteAllText(path, values);

        Debug.Log("Save player_control_settings path: " + path);
    }

    private void InitValues()
    {
        Ignite.text = PlayerControls.ignite.ToString();
        IgniteSpeed.text = PlayerControls.igniteSpeed.ToString();
        RotateTorwardSpeed.text = PlayerControls.rotateTorwardSpeed.ToString();
        Acceleration.text = PlayerControls.acceleration.ToString();
        AccelerationSpeed.text = PlayerControls.accelerationSpeed.ToString();
        DirectionLerpSpeed.text = PlayerControls.directionLerpSpeed.ToString();
    }

    private void InitEvents()
    {
        Ignite.onValueChanged.AddListener(delegate (string value) {
            // Text that is not a float, such as a lone minus sign while typing, is ignored and the
            // previous value stays.
            if (float.TryParse(value, out float fValue))
                PlayerControls.ignite = fValue;
            });

        IgniteSpeed.onValueChanged.AddListener(delegate (string value) {
            if (float.TryParse(value, out float fValue))
                PlayerControls.igniteSpeed = fValue;
            });

        RotateTorwardSpeed.onValueChanged.AddListener(delegate (string value) {
            if (float.TryParse(value, out float fValue))
                PlayerControls.rotateTorwardSpeed = fValue;
            });

        Acceleration.onValueChanged.AddListener(delegate (string value) {
            if (float.TryParse(value, out float fValue))
                PlayerControls.acceleration = fValue;
            });

        AccelerationSpeed.onValueChanged.AddListener(delegate (string value) {
            if (float.TryParse(value, out float fValue))
                PlayerControls.accelerationSpeed = fValue;
            });

        DirectionLerpSpeed.onValueChanged.AddListener(delegate (string value) {
            if (float.TryParse(value, out float fValue))
                PlayerControls.directionLerpSpeed = fValue;
            });
    }

    public override void DisplayTooltip(string text) {
        // Inactive children are included, so the label is found while the tooltip is hidden.
        var textLabel = ToolTip.GetComponentInChildren<Text>(true);
        textLabel.text = text;
        ToolTip.SetActive(true);
    }

    public override void HideTooltip() {
        ToolTip.SetActive(false);
    }
}
