/*
 * A settings tab with master, music and effects volume sliders. For the selected row, it shows
 * that row's percentage label and moves its slider with the joystick stick or the A/D and arrow
 * keys. Each change goes to SoundManager right away. Values are saved when the tab is disabled and
 * read back from SoundManager when it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsTab : SettingsTab
{
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private Slider sfxVolumeSlider;
    [SerializeField] private Slider masterVolumeSlider;
    [SerializeField] private GameObject[] percentages;

    /// <summary>
    /// Slider change per second at full input.
    /// </summary>
    [SerializeField] private float sliderMovSpeed = 0.9f;
    /// <summary>
    /// Dead zone: the stick must pass ±0.5 to move a slider.
    /// </summary>
    private float minimumSliderInputSensitivity = 0.5f;
    /// <summary>
    /// Kept between frames so that crossing out of the dead zone can be detected. It is only
    /// refreshed while a joystick is connected.
    /// </summary>
    private float secondHorizontalAxis;
    /// <summary>
    /// Makes the scrollbar click play once per key press, not every frame the key is held.
    /// </summary>
    private bool wasHoldingKey = false;
    
    protected override void VerifySpecificTabInputs(bool hasJoystick)
    {
        ShowPercentage();
        // Row 0 is master, 1 is music and 2 is effects; any other index moves no slider.
        switch (currentSlotIndex)
        {
            case 0: //Volume master
                UpdateSpecifiedVolume updateMasterVolume = UpdateMasterVolume;
                InputSlider(masterVolumeSlider, updateMasterVolume);
                break;
            case 1: //Volume musicas
                UpdateSpecifiedVolume updateMusicVolume = UpdateMusicVolume;
                InputSlider(musicVolumeSlider, updateMusicVolume);
                break;
            case 2: //Volume sfx
                UpdateSpecifiedVolume updateSFXVolume = UpdateSFXVolume;
                InputSlider(sfxVolumeSlider, updateSFXVolume);
                break;
        }
    }

    /// <summary>
    /// The stick takes priority over keys. For example, with axis 1, speed 0.9 and 60 fps, the
    /// value rises by about 0.015 each frame. A click plays when the stick leaves the dead zone or
    /// when a key is first held, and releasing every key resets wasHoldingKey.
    /// </summary>
    private void InputSlider(Slider vSlider, UpdateSpecifiedVolume method)
    {
        float previousAxis = secondHorizontalAxis;
        if (InputController.HasJoystick())
            secondHorizontalAxis = Input.GetAxis(InputController.GetInput(InputController.InputIndexes.HORIZONTAL));
        //Controle
        if (secondHorizontalAxis > minimumSliderInputSensitivity || secondHorizontalAxis < minimumSliderInputSensitivity * -1)
        {
            vSlider.value += Time.deltaTime * sliderMovSpeed * secondHorizontalAxis;
            method();
            if (previousAxis < minimumSliderInputSensitivity && previousAxis > minimumSliderInputSensitivity * -1)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
            }
        }
        //Teclado
        else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            vSlider.value += Time.deltaTime * sliderMovSpeed;
            method();
            if (!wasHoldingKey)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
                wasHoldingKey = true;
            }
        }
        else if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            vSlider.value -= Time.deltaTime * sliderMovSpeed;
            method();
            if (!wasHoldingKey)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
                wasHoldingKey = true;
            }
        }
        else
        {
            wasHoldingKey = false;
        }
    }
    
    public void UpdateMasterVolume()
    {
        SoundManager.instance.SetMasterVolume(masterVolumeSlider.value);
    }

    public void UpdateMusicVolume()
    {
        SoundManager.instance.SetThemeVolume(musicVolumeSlider.value);
    }

    public void UpdateSFXVolume()
    {
        SoundManager.instance.SetFXVolume(sfxVolumeSlider.value);
    }

    /// <summary>
    /// Saves whatever the sliders hold when the tab closes, then raises the sound-menu-closed
    /// event.
    /// </summary>
    private void OnDisable()
    {
        SaveLoadManager.SaveMasterVolume(masterVolumeSlider.value);
        SaveLoadManager.SaveMusicVolume(musicVolumeSlider.value);
        SaveLoadManager.SaveFXVolume(sfxVolumeSlider.value);
        GameEvents.CloseSoundSettingsMenu();
    }

    protected void OnEnable()
    {
        // Sliders are filled before the base OnEnable runs.
        LoadSettings();

        base.OnEnable();
    }

    /// <summary>
    /// SoundManager reloads its volumes before the sliders read them. SettingsUI.ResetConfigs saves
    /// default volumes first and then calls this method.
    /// </summary>
    public override void LoadSettings()
    {
        SoundManager.instance.LoadVolumes();

        //Volume master
        masterVolumeSlider.value = SoundManager.instance.GetMasterVolume();
        
        //Volume musicas
        musicVolumeSlider.value = SoundManager.instance.GetThemeVolume();

        //Volume sfx
        sfxVolumeSlider.value = SoundManager.instance.GetFXVolume();
    }

    /// <summary>
    /// Only the percentage object at currentSlotIndex is active; all others are hidden.
    /// </summary>
    private void ShowPercentage()
    {
        for (int i = 0; i < percentages.Length; i++)
        {
            if (i == currentSlotIndex)
            {
                percentages[i].SetActive(true);
            }
            else
            {
                percentages[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Lets InputSlider apply the moved slider's value through the matching Update*Volume method.
    /// </summary>
    private delegate void UpdateSpecifiedVolume();
}
