/*
 * Settings tab for camera axis inversion, X and Y camera sensitivity and controller type, with
 * slots 0 to 4 in that order. Inversion is saved at once as -1 for inverted and 1 for normal. The
 * sliders hold 0 to 1 values that map onto the min and max sensitivity fields, and they are saved
 * when the tab is disabled. A controller change is only staged: it shows applyOject until it is
 * confirmed with Pause or Space, and leaving slot 4 restores startControllerIndex. The two
 * NotTriggered flags let Check tell toggle changes made by code from changes made by the user.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Implementation of the ControlsTab class.
/// </summary>
public class ControlsTab : SettingsTab
{
    [SerializeField]
    private Slider cameraXSensitivitySlider;
    [SerializeField]
    private Slider cameraYSensitivitySlider;
    [SerializeField]
    private Text controllerType;
    [SerializeField]
    private GameObject[] percentages;
    [SerializeField]
    private Text sensitivityInfo;
    /// <summary>
    /// Direction of the last clicked arrow, -1 for left and 1 for right. It is applied after the
    /// arrow's scale animation finishes.
    /// </summary>
    private int clickedArrowDirection = 1;
    [SerializeField]
    private float sliderMovSpeed = 0.9f;
    [SerializeField]
    private float minimumXSensitivity = 0.7f;
    [SerializeField]
    private float maximumXSensitivity = 1.2f;
    [SerializeField]
    private float minimumYSensitivity = 1.0f;
    [SerializeField]
    private float maximumYSensitivity = 1.3f;

    [SerializeField]
    private Toggle cameraAxisYToggle;
    [SerializeField]
    private Toggle cameraAxisXToggle;

    /// <summary>
    /// Set just before code assigns a toggle's isOn, so the next Check for that toggle clears the
    /// flag instead of saving.
    /// </summary>
    private bool yAxisNotTriggered;
    private bool xAxisNotTriggered;
    private bool clickedArrowController;
    /// <summary>
    /// Last horizontal axis reading, kept across frames so the slider methods can tell when the
    /// stick crosses the ±0.5 dead zone.
    /// </summary>
    private float secondHorizontalAxis;
    private float minimumSliderInputSensitivity = 0.5f;
    /// <summary>
    /// Edge flag, so that a held key steps the controller type once or plays the scroll sound once
    /// per press.
    /// </summary>
    private bool wasHoldingKey;
    /// <summary>
    /// currentControllerIndex is the staged choice and startControllerIndex is the one last
    /// applied. Both index into controllerNames.
    /// </summary>
    private int currentControllerIndex;
    private int startControllerIndex;

    [SerializeField]
    private string[] controllerNames;
    [SerializeField]
    private UnityEngine.UI.Image[] controllerArrows;
    [SerializeField]
    private GameObject applyOject;

    private delegate void UpdateSlider();

    /// <summary>
    /// Loads the saved values into the controls before the base tab logic runs.
    /// </summary>
    protected void OnEnable()
    {
        LoadSettings();
        base.OnEnable();
    }

    /// <summary>
    /// Any negative saved value turns the toggle on. The flag is set only when the assignment below
    /// will really change isOn, because assigning the same value raises no change event and would
    /// leave the flag stuck.
    /// </summary>
    public override void LoadSettings()
    {
        int invertYAxis = SaveLoadManager.LoadInvertedYAxis();
        bool val = invertYAxis < 0 ? true : false;
        if (cameraAxisYToggle.isOn == val)
        {
            yAxisNotTriggered = false;
        }
        else
        {
            yAxisNotTriggered = true;
        }
        cameraAxisYToggle.isOn = val;

        int invertXAxis = SaveLoadManager.LoadInvertedXAxis();
        bool valx = invertXAxis < 0 ? true : false;
        if (cameraAxisXToggle.isOn == valx)
        {
            xAxisNotTriggered = false;
        }
        else
        {
            xAxisNotTriggered = true;
        }
        cameraAxisXToggle.isOn = valx;

        // Converts the saved sensitivity into the slider's range. For example, an X value of 0.95
        // gives (0.95 - 0.7) / (1.2 - 0.7) = 0.5.
        cameraXSensitivitySlider.value = (SaveLoadManager.LoadCameraXSensitivity() - minimumXSensitivity) / (maximumXSensitivity - minimumXSensitivity);
        cameraYSensitivitySlider.value = (SaveLoadManager.LoadCameraYSensitivity() - minimumYSensitivity) / (maximumYSensitivity - minimumYSensitivity);
        
        // A negative saved index means no controller was stored, so the type is detected from the
        // connected hardware instead, and a joystick plug event is raised if one is found.
        int tempControllerIndex = SaveLoadManager.LoadController();
        if (tempControllerIndex >= 0)
        {
            currentControllerIndex = tempControllerIndex;
        }        
        else
        {
            InputController.DetectControllerType();
            InputController.GetPlatformInputs();
            if (InputController.HasJoystick())
            {
                GameEvents.PlugJoystick(true);
            }
            currentControllerIndex = InputController.GetControllerType();
        }
        // Records the applied controller, which ClearControllerType and UpdateControllerType
        // compare against.
        startControllerIndex = currentControllerIndex;
        UpdateControllerArrows();
        controllerType.text = controllerNames[currentControllerIndex];
    }

    /// <summary>
    /// Sensitivities are saved only here, from the slider positions, and then PlayerPrefs is
    /// flushed. Hiding applyOject drops the prompt for a staged controller change that was never
    /// applied.
    /// </summary>
    private void OnDisable()
    {
        UpdateCameraXSensitivity();
        UpdateCameraYSensitivity();
        PlayerPrefs.Save();
        applyOject.SetActive(false);
        GameEvents.UpdateCameraSettings();
    }

    //This method is managing the Controls tab inputs
    protected override void VerifySpecificTabInputs(bool hasJoystick)
    {
        ShowPercentage();
        ClearControllerType();
        // Slots: 0 inverts Y, 1 inverts X, 2 sets X sensitivity, 3 sets Y sensitivity, 4 sets
        // controller type.
        switch (currentSlotIndex)
        {
            case 0:
                sensitivityInfo.text = string.Empty;
                // && binds tighter than ||, so joystick Enter counts only when a joystick is
                // present, while E and Return always toggle.
                if ((hasJoystick && InputController.GetKeyDown(InputController.KeyName.Enter)
                    || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                {
                    InvertYAxis();
                }
                break;
            case 1:
                sensitivityInfo.text = string.Empty;
                if ((hasJoystick && InputController.GetKeyDown(InputController.KeyName.Enter)
                    || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                {
                    InvertXAxis();
                }
                break;
            case 2:
                // Shows the live value. For example, slider 0.5 gives 0.7 + 0.5 × 0.5 = 0.95,
                // displayed as 0.95.
                float currentXSens = minimumXSensitivity + (maximumXSensitivity - minimumXSensitivity) * cameraXSensitivitySlider.value;
                sensitivityInfo.text = "Valor da sensibilidade: " + currentXSens.ToString("F2");
                
                InputSlider(cameraXSensitivitySlider);
                break;
            case 3:
                float currentYSens = minimumYSensitivity + (maximumYSensitivity - minimumYSensitivity) * cameraYSensitivitySlider.value;
                sensitivityInfo.text = "Valor da sensibilidade: " + currentYSens.ToString("F2");

                InputSlider(cameraYSensitivitySlider);
                break;
            case 4:
                // The flag is set when an arrow click animation ends and is used once here, so
                // each click steps the type a single time. Otherwise keyboard and stick input are
                // read.
                if (clickedArrowController)
                {
                    clickedArrowController = false;
                    UpdateControllerType(clickedArrowDirection);
                }
                else
                {
                    InputSlider();
                }
                break;
        }
    }

    private void ClearControllerType()
    {
        // Leaving slot 4 while a change is staged throws that change away and restores the applied
        // controller.
        if(applyOject.activeSelf && currentSlotIndex != 4)
        {
            currentControllerIndex = startControllerIndex;
            UpdateControllerArrows();
            controllerType.text = controllerNames[currentControllerIndex];
            applyOject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the percentage for the focused slider is shown: index 0 for slot 2 and index 1 for slot
    /// 3.
    /// </summary>
    private void ShowPercentage()
    {
        for (int i = 0; i < percentages.Length; i++)
        {
            percentages[i].SetActive(false);
        }

        if(currentSlotIndex == 2)
        {
            percentages[0].SetActive(true);
        }
        else if(currentSlotIndex == 3)
        {
            percentages[1].SetActive(true);
        }
    }

    /// <summary>
    /// Steps one entry and clamps instead of wrapping. At the last index a +1 leaves the value
    /// unchanged and plays no sound. The apply prompt shows only while the staged value differs
    /// from the applied one.
    /// </summary>
    private void UpdateControllerType(int direction)
    {
        int index = currentControllerIndex;
        if (direction > 0)
        {
            index = Mathf.Clamp(currentControllerIndex + 1, 0, controllerNames.Length - 1);
        }
        else if (direction < 0)
        {
            index = Mathf.Clamp(currentControllerIndex - 1, 0, controllerNames.Length - 1);
        }
        
        if(index != currentControllerIndex)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP);
        }
        currentControllerIndex = index;

        if(currentControllerIndex != startControllerIndex)
        {
            applyOject.SetActive(true);
        }
        else
        {
            applyOject.SetActive(false);
        }

        UpdateControllerArrows();
        controllerType.text = controllerNames[currentControllerIndex];
    }

    /// <summary>
    /// Applies and saves the staged controller, then makes it the new baseline so the apply prompt
    /// hides. Index 1 also sets the MouseSelect key.
    /// </summary>
    private void ChangeControllerType()
    {
        InputController.SetController(currentControllerIndex);
        SaveLoadManager.SaveController(currentControllerIndex);
        if (InputController.HasJoystick())
        {
            GameEvents.PlugJoystick(true);
        }
        UpdateControllerArrows();
        controllerType.text = controllerNames[currentControllerIndex];
        startControllerIndex = currentControllerIndex;
        applyOject.SetActive(false);

        if (currentControllerIndex == 1)
        {
            InputController.SetKey(InputController.KeyName.MouseSelect);
        }

    }

    public void MouseClickArrowController(RectTransform arrowRct)
    {       
        // If the previous click's animation is still running, it is stopped and its step applied
        // at once with the old direction, so fast repeated clicks are not lost.
        if (DOTween.IsTweening(arrowRct))
        {
            arrowRct.DOKill();
            UpdateControllerType(clickedArrowDirection);
        }

        // Direction is chosen from the arrow's GameObject name, so only an object named exactly
        // LeftArrow steps backwards.
        if(arrowRct.gameObject.name == "LeftArrow")
        {
            clickedArrowDirection = -1;
        }
        else
        {
            clickedArrowDirection = 1;
        }

        // Scales up to 1.2 over 0.1 s, then back to 1.0 over 0.1 s. Only after both phases does
        // DoClickActions set the flag that slot 4 uses.
        arrowRct.DOScale(1.2f, 0.1f).OnComplete(() =>
        {
            ScaleBackArrow(arrowRct);
        });
    }

    private void ScaleBackArrow(RectTransform arrowRct)
    {
        arrowRct.DOScale(1.0f, 0.1f).OnComplete(DoClickActions);
    }

    private void DoClickActions()
    {       
        clickedArrowController = true;
    }

    private void InputSlider()
    {
        bool sliderTurned = false;
        // Checks last frame's reading before the new one is taken. With a joystick, a stick
        // already outside the dead zone returns early, so holding it steps once until it comes
        // back inside ±0.5. This early return also skips the apply check below.
        if (secondHorizontalAxis > minimumSliderInputSensitivity || secondHorizontalAxis < minimumSliderInputSensitivity * -1)
        {
            sliderTurned = true;
        }

        bool hasJoystick = InputController.HasJoystick();
        if (hasJoystick)
        {
            secondHorizontalAxis = Input.GetAxis(InputController.GetInput((int)MyEventSystem.InputName.HorizontalJoy));
            if (sliderTurned)
            {
                return;
            }
        }

        if (secondHorizontalAxis != 0)
        {
            if (secondHorizontalAxis > minimumSliderInputSensitivity)
            {
                UpdateControllerType(1);
            }
            else if (secondHorizontalAxis < minimumSliderInputSensitivity * -1)
            {
                UpdateControllerType(-1);                
            }
            else
            {
                // A reading inside the dead zone but not zero releases the hold flag.
                wasHoldingKey = false;
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            if (!wasHoldingKey)
            {
                UpdateControllerType(1);
                wasHoldingKey = true;
            }
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            if (!wasHoldingKey)
            {
                UpdateControllerType(-1);
                wasHoldingKey = true;
            }
        }
        else
        {
            wasHoldingKey = false;
        }

        // Applying works only while a staged change exists, through joystick Pause or Space.
        if (applyOject.activeSelf)
        {
            if ((hasJoystick && InputController.GetKeyDown(InputController.KeyName.Pause))
            || Input.GetKeyDown(KeyCode.Space))
            {
                ChangeControllerType();
            }
        }
       
        
    }

    /// <summary>
    /// Moves the slider by deltaTime × sliderMovSpeed × axis each frame. At 60 fps with a full
    /// stick that is about 0.0167 × 0.9 ≈ 0.015 per frame, or roughly 1.1 s across the 0 to 1
    /// range. Returns true when input moved the slider.
    /// </summary>
    private bool InputSlider(Slider camSlider)
    {
        float preSecondHorizontalAxis = secondHorizontalAxis;
        if (InputController.HasJoystick())
        {
            secondHorizontalAxis = Input.GetAxis(InputController.GetInput((int)MyEventSystem.InputName.HorizontalJoy));
        }

        if (secondHorizontalAxis > minimumSliderInputSensitivity || secondHorizontalAxis < minimumSliderInputSensitivity * -1)
        {
            camSlider.value += Time.deltaTime * sliderMovSpeed * secondHorizontalAxis;
            // The scroll sound plays only on the frame the stick leaves the dead zone, not on
            // every frame it is held.
            if(preSecondHorizontalAxis < minimumSliderInputSensitivity && preSecondHorizontalAxis > minimumSliderInputSensitivity * -1)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
            }
            
            return true;
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            camSlider.value += Time.deltaTime * sliderMovSpeed;
            if (!wasHoldingKey)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
                wasHoldingKey = true;
            }
            return true;
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            camSlider.value -= Time.deltaTime * sliderMovSpeed;
            if (!wasHoldingKey)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
                wasHoldingKey = true;
            }
            return true;
        }
        else
        {
            wasHoldingKey = false;
        }

        return false;
    }

    /// <summary>
    /// Inverse of the load mapping. For example, slider 0.5 gives an X sensitivity of 0.95, and Y
    /// gives 1.0 + 0.3 × 0.5 = 1.15.
    /// </summary>
    private void UpdateCameraXSensitivity()
    {
        float currentXSens = minimumXSensitivity + (maximumXSensitivity - minimumXSensitivity) * cameraXSensitivitySlider.value;
        SaveLoadManager.SaveCameraXSensitivity(currentXSens);
        sensitivityInfo.text = "Valor da sensibilidade: " + currentXSens.ToString("F2");
    }

    private void UpdateCameraYSensitivity()
    {
        float currentYSens = minimumYSensitivity + (maximumYSensitivity - minimumYSensitivity) * cameraYSensitivitySlider.value;
        SaveLoadManager.SaveCameraYSensitivity(currentYSens);
        sensitivityInfo.text = "Valor da sensibilidade: " + currentYSens.ToString("F2");
    }

    /// <summary>
    /// Toggles are identified by GameObject name. When the flag is set, the change came from code
    /// that already saved the value, so only the flag is cleared.
    /// </summary>
    public void Check(Toggle t)
    {
        if (t.name == "invertYToggle")
        {            
            if (!yAxisNotTriggered)
            {
                Debug.Log("check toggle invertYToggle, veio do mouse");
                int invert = t.isOn ? -1 : 1;
                SaveLoadManager.SaveInvertedYAxis(invert);
            }
            else
            {
                Debug.Log("check toggle invertYToggle, veio do start ou joystick");
                yAxisNotTriggered = false;
            }
        }
        else if (t.name == "invertXToggle")
        {
            if (!xAxisNotTriggered)
            {
                Debug.Log("check toggle invertXToggle, veio do mouse");
                int invert = t.isOn ? -1 : 1;
                SaveLoadManager.SaveInvertedXAxis(invert);
            }
            else
            {
                Debug.Log("check toggle invertXToggle, veio do start ou joystick");
                xAxisNotTriggered = false;
            }
        }
    }

    private void InvertYAxis()
    {
        Debug.Log("InvertYAxis");
        // The flag is set before isOn changes so a Check call for this change does not save again.
        // The value is saved right here instead.
        bool val = !cameraAxisYToggle.isOn; 
        yAxisNotTriggered = true;
        cameraAxisYToggle.isOn = val;
        SaveLoadManager.SaveInvertedYAxis(val ? -1 : 1);
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG);
    }

    private void InvertXAxis()
    {
        Debug.Log("InvertXAxis");
        bool val = !cameraAxisXToggle.isOn;
        xAxisNotTriggered = true;
        cameraAxisXToggle.isOn = val;
        SaveLoadManager.SaveInvertedXAxis(val ? -1 : 1);
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG);
    }

    /// <summary>
    /// After the base selection, controllerType is colored separately: dimmed when slot 4 was the
    /// previous slot, highlighted when it becomes current.
    /// </summary>
    protected override void SelectAndShowSlot(bool shouldScrollSlots = true)
    {
        base.SelectAndShowSlot(shouldScrollSlots);
        if(previousIndex == 4)
        {
            controllerType.color = notSelectedTextColor;
        }
        else if (currentSlotIndex == 4)
        {
            controllerType.color = selectedTextColor;
        }
    }

    private void UpdateControllerArrows()
    {
        // The left arrow hides at the first controller and the right arrow at the last. For
        // example, with three names, index 2 shows left and hides right.
        if (currentControllerIndex == 0)
        {
            controllerArrows[0].gameObject.SetActive(false);
            controllerArrows[1].gameObject.SetActive(true);
        }
        else
        {
            controllerArrows[0].gameObject.SetActive(true);
            if (currentControllerIndex == controllerNames.Length - 1)
            {
                controllerArrows[1].gameObject.SetActive(false);
            }
            else
            {
                controllerArrows[1].gameObject.SetActive(true);
            }
        }
    }

}
