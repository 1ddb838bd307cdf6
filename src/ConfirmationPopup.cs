/**********************************************************************
* ConfirmationPopup.cs
* Description:
*       ConfirmationPopup class implementation.
*
***********************************************************************/
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Implementation of the ConfirmationPopup class.
/// </summary>
public class ConfirmationPopup : MonoBehaviour
{
    /// <summary>
    /// The values match the integers kept in optionSelected, where 0 is YES and 1 is NO.
    /// </summary>
    public enum Options
    {
        YES = 0,
        NO = 1
    }

    /// <summary>
    /// The not-highlighted images serve as the highlight state. An option counts as highlighted
    /// when its not-highlighted image is disabled.
    /// </summary>
    [SerializeField]
    private Image yesNotHighlighted;
    [SerializeField]
    private Image noNotHighlighted;
    private int optionSelected;
    [SerializeField]
    private Transform yesHighlightedTransform;
    [SerializeField]
    private Transform noHighlightedTransform;

    [SerializeField]
    private Transform yesNotHighlightedTransform;
    [SerializeField]
    private Transform noNotHighlightedTransform;
    [SerializeField]
    private SoundManager.FxIndexes clickSound;
    [SerializeField]
    private SoundManager.FxIndexes mouseOverSound;
    [SerializeField]
    private float scaleDuration = 0.2f;
    [SerializeField]
    private float scale = 0.1f;

    /// <summary>
    /// Without a joystick, YES is selected and highlighted on every enable. With a joystick, both
    /// options start unhighlighted and optionSelected keeps whatever value it had before.
    /// </summary>
    private void OnEnable()
    {
        if(!InputController.HasJoystick())
        {
            optionSelected = 0;
            yesNotHighlighted.enabled = false;
            noNotHighlighted.enabled = true;
        }
        else
        {
            yesNotHighlighted.enabled = true;
            noNotHighlighted.enabled = true;
        }
    }

    private void ClickButtonConfirmation()
    {
        GameEvents.ClickConfirmationButton(optionSelected);
    }

    /// <summary>
    /// The transform to punch is picked by whether the selected option's not-highlighted image is
    /// enabled. The click sound plays at once, but the confirmation event waits until the punch
    /// tween completes.
    /// </summary>
    public void ClickCurrentOption()
    {
        if (optionSelected == 0)
        {
            if (yesNotHighlighted.enabled)
            {
                PunchScaleButton(yesNotHighlightedTransform);
            }
            else
            {
                PunchScaleButton(yesHighlightedTransform);
            }
        }
        else
        {
            if (noNotHighlighted.enabled)
            {
                PunchScaleButton(noNotHighlightedTransform);
            }
            else
            {
                PunchScaleButton(noHighlightedTransform);
            }
        }
        if (clickSound != SoundManager.FxIndexes.NONE)
        {
            SoundManager.instance.PlaySFX(clickSound);
        }
    }

    /// <summary>
    /// DOComplete first jumps any unfinished punch to its end, which runs that punch's OnComplete
    /// and raises its confirmation. DOKill then clears what is left before the new punch starts,
    /// with vibrato 10 and elasticity 1.
    /// </summary>
    private void PunchScaleButton(Transform btn)
    {
        btn.DOComplete();
        btn.DOKill();
        btn.transform.DOPunchScale(new Vector3(scale, scale, scale), scaleDuration, 10, 1f)
          .OnComplete(() =>
          {
              ClickButtonConfirmation();
          });
    }

    public int GetCurrentOption()
    {
        return optionSelected;
    }

    /// <summary>
    /// Returns true only when index is the current option and its highlight is on. After a joystick
    /// enable, optionSelected may match index while both images are unhighlighted, and then this
    /// returns false.
    /// </summary>
    public bool IsOptionSelected(int index)
    {
        if (index == optionSelected)
        {
            if(optionSelected == 0 && !yesNotHighlighted.enabled)
            {
                return true;
            }
            else if (optionSelected == 1 && !noNotHighlighted.enabled)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Clears the old highlight and moves optionSelected without highlighting the new option, so
    /// IsOptionSelected returns false for it until SetCurrentOption runs.
    /// </summary>
    public void SetCurrentOptionWithoutHighlight(int index)
    {
        DeselectPrevious();
        optionSelected = index;        
    }  

    /// <summary>
    /// The previous option must be deselected before optionSelected changes, because
    /// DeselectPrevious reads optionSelected to decide which image to restore.
    /// </summary>
    public void SetCurrentOption(int index)
    {
        if (mouseOverSound != SoundManager.FxIndexes.NONE)
        {
            SoundManager.instance.PlaySFX(mouseOverSound);
        }
        DeselectPrevious();
        optionSelected = index;

        if (optionSelected == 0)
        {
            yesNotHighlighted.enabled = false;
        }
        else
        {
            noNotHighlighted.enabled = false;
        }
    }

    /// <summary>
    /// Any value other than 0 is treated as NO, so an index above 1 restores the NO image.
    /// </summary>
    private void DeselectPrevious()
    {
        if (optionSelected == 0)
        {
            yesNotHighlighted.enabled = true;
        }
        else
        {
            noNotHighlighted.enabled = true;
        }       
    }    
}
