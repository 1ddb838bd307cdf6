/*
 * Shows the actions available for the selected inventory item and lets the player move through
 * them with the W and S keys or a stick, then trigger one. On enable, ShowOptions asks the item
 * data for the selected item's interaction ids, fills one InventoryOption per id, hides the rest
 * and records how many there are. Update and SetOptionSelected both change optionSelected.
 * SelectOpt then moves the highlight sprite from previousSelected to optionSelected, so
 * previousSelected must be stored before each change. A confirm input clicks the highlighted
 * option.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionSelector : ParentObject
{
    /// <summary>
    /// slots[0] is the normal option background and slots[1] the highlighted one, so at least two
    /// sprites are needed.
    /// </summary>
    public Sprite[] slots;
    public static List<string> actions1 = new List<string>{"Descartar","Comer","Beber"};
    public static List<string> actions2 = new List<string>{"Drop","Eat","Drink"};
    public static List<string> actions3 = new List<string>{"Descartar","Comer","Beber"};
    public static List<List<string>> actions = new List<List<string>>{actions1,actions2,actions3};
    public InventoryOption[] opts;
    private int optionSelected = 0;
    public const int INTERACTION_DROP = 1;
    public const int INTERACTION_EAT = 2;
    public const int INTERACTION_DRINK = 3;
    private int amountInteractions;
    private int previousSelected = 0;
    /// <summary>
    /// The stick value from the last frame, so a held stick moves one step and no more until it
    /// returns to zero.
    /// </summary>
    private float previousAxis = 0;
    void Awake()
    {
        
    }

    void OnEnable()
    {
        ShowOptions();

    }

    void ShowOptions()
    {
        
        // Looks up the interaction ids of the item InventoryManager currently has selected; their
        // order fixes each option's index.
        List<int> interactions = LoadItemsXML.instance.GetItem(InventoryManager.instance.GetSelectedItemId()).GetInteractions();
        for(int i = 0; i < opts.Length; i++)
        {
            if(i < interactions.Count)
            {
                if(i == optionSelected)
                {
                    opts[i].GetComponent<UnityEngine.UI.Image>().sprite = slots[1];
                }
                else
                {
                    opts[i].GetComponent<UnityEngine.UI.Image>().sprite = slots[0];
                }
                opts[i].Show(interactions[i], i);
            }
            else
            {
                // Options past the item's interaction count are deactivated so only valid actions
                // show.
                opts[i].gameObject.SetActive(false);
            }
            
        }

        // Bounds the wraparound in Update; with zero interactions the selection stays at 0.
        amountInteractions = interactions.Count;

    }

    /// <summary>
    /// Called with an index from outside, such as a pointer; choosing the already selected index
    /// repaints it without the navigation sound.
    /// </summary>
    public void SetOptionSelected(int pIndex)
    {
        Debug.Log("Selecting option "+pIndex);
        
        previousSelected = optionSelected;
        optionSelected = pIndex;

        if(previousSelected != optionSelected)
        {
            SelectOpt();
        }
        else
        {
            SelectOpt(false);
        }
    }

    public void SelectOpt(bool playSound = true)
    {
        if(playSound)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.NAV_ITEM_OPTIONS);
        }
        opts[previousSelected].GetComponent<UnityEngine.UI.Image>().sprite = slots[0];
        opts[optionSelected].GetComponent<UnityEngine.UI.Image>().sprite = slots[1];
    
    }

    void Update()
    {

        float axis = 0;

        if (InputController.HasJoystick())
            axis = Input.GetAxis(InputController.GetInput(1));

        previousSelected = optionSelected;

        // A positive axis moves up the list (lower index) and a negative axis moves down.
        if(axis != 0)
        {
            if(previousAxis == 0)
            {
                if(axis > 0)
                {
                    optionSelected--;
                }
                else if(axis < 0)
                {
                    optionSelected++;
                }

                previousAxis = axis;
            }
        }
        else
        {            
            previousAxis = 0;
            // Keys are only read while the stick is at rest, so both cannot move the selection in
            // the same frame.
            if(Input.GetKeyDown(KeyCode.S))
            {
                optionSelected++;
                
            }
            else if(Input.GetKeyDown(KeyCode.W))
            {
                optionSelected--;
            }
        }

        // Wraps the index: with 3 interactions, 3 becomes 0 and -1 becomes 2.
        if(amountInteractions > 0)
        {
            if(optionSelected > amountInteractions - 1)
            {
                optionSelected = 0;    
            }
            else if(optionSelected < 0)
            {
                optionSelected = amountInteractions - 1;    
            }
        }
        else
        {
            optionSelected = 0;
        }

        if(previousSelected != optionSelected)
        {
            SelectOpt();
        }

        // Joystick B, E or Return activates the highlighted option.
        if((InputController.HasJoystick() && InputController.GetKeyDown(InputController.Button.BUTTON_B)) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return))
        {
            FocusOption();
        }
    }

    private void FocusOption()
    {
        opts[optionSelected].ClickOption();
    }
    
}
