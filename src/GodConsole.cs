/*
 * Debug console: submitted text is split on spaces, the first word selects a command, and the
 * parsed arguments go to game singletons such as PlayerData, Inventory, LoadCraftXML and
 * QuestManager. The echoed line becomes a bracketed warning when arguments are missing or invalid,
 * and up to nine sent commands can be recalled with the arrow keys. While the field has focus the
 * game is held in GOD_CONSOLE, and the previous state returns on blur. The die and
 * enablecollectable commands lock the field until a change to Playing unlocks it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GodConsole : MonoBehaviour
{
    [SerializeField]
    private InputField m_commandLine;
    /// <summary>
    /// Index into m_commandsSent for arrow navigation; it equals Count when nothing is recalled,
    /// which is the blank slot after the newest command.
    /// </summary>
    private int m_indexNavigation;
    private List<string> m_commandsSent = new List<string>();
    /// <summary>
    /// Lines shown in the output, with the oldest first.
    /// </summary>
    private List<string> m_linesPrinted = new List<string>();
    [SerializeField]
    private Text m_consoleOutput;

    /// <summary>
    /// State to restore when the field loses focus; it is captured on the first focused frame.
    /// </summary>
    private GameManager.States m_previousState;

    public SaveSpot m_saveSpot;

    /// <summary>
    /// Flags that record why the field was locked, so ReviveConsole knows to unlock it.
    /// </summary>
    private bool playerDied;
    private bool showingCollectableNotification;

    private void Awake()
    {
        CursorManager.EDITOR_MODE = true;
    }

    /// <summary>
    /// Runs on every state change. When the state becomes Playing after die or enablecollectable
    /// locked the field, it clears that flag, re-enables the field and focuses it. Only one flag is
    /// cleared per call, and playerDied is checked first.
    /// </summary>
    private void ReviveConsole(GameManager.States state)
    {
        if (state == GameManager.States.Playing)
        {
            if(playerDied)
            {
                playerDied = false;
                m_commandLine.interactable = true;
                m_commandLine.ActivateInputField();
            }
            else if(showingCollectableNotification)
            {
                showingCollectableNotification = false;
                m_commandLine.interactable = true;
                m_commandLine.ActivateInputField();
            }
        }
    }

    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled console ignores state changes.
        GameEvents.OnStateChanged += ReviveConsole;
    }

    private void OnDisable()
    {
        GameEvents.OnStateChanged -= ReviveConsole;
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.UpArrow) && m_commandsSent.Count > 0)
        {
            // Clamping to the range 0 to the current index stops repeated Up presses at the oldest
            // command. Starting from Count, the blank slot, the first press shows the newest
            // command.
            m_indexNavigation = Mathf.Clamp(m_indexNavigation - 1, 0, m_indexNavigation);
            m_commandLine.text = m_commandsSent[m_indexNavigation];
            m_commandLine.caretPosition = m_commandLine.text.Length;
            m_commandLine.ActivateInputField();
        }
        else if(Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Moving past the newest command pins the index at Count and blanks the field, which
            // matches the state after a send.
            m_indexNavigation++;
            if (m_indexNavigation < m_commandsSent.Count)
            {
                SetInputText(m_commandsSent[m_indexNavigation]);
            }
            else
            {
                m_indexNavigation = m_commandsSent.Count;
                ClearInput();
            }
            m_commandLine.caretPosition = m_commandLine.text.Length;
        }

        // Focus drives the game state: the first focused frame saves the current state and enters
        // GOD_CONSOLE, and losing focus restores the saved state.
        if(m_commandLine.isFocused && GameManager.instance.GetState() != GameManager.States.GOD_CONSOLE)
        {
            m_previousState = GameManager.instance.GetState();
            GameManager.instance.SetState(GameManager.States.GOD_CONSOLE);
        }
        else if(!m_commandLine.isFocused && GameManager.instance.GetState() == GameManager.States.GOD_CONSOLE)
        {
            GameManager.instance.SetState(m_previousState);
        }

    }

    /// <summary>
    /// Precondition: the last entry is the echoed command, which ProcessComand adds before
    /// dispatching, so the warning takes its place.
    /// </summary>
    private void RemoveLastAndAddWarning(string warning)
    {
        m_linesPrinted.RemoveAt(m_linesPrinted.Count - 1);
        m_linesPrinted.Add(warning);
    }

    public void ProcessComand(string command)
    {
        // Empty input is ignored and is not stored in the history.
        if(command == string.Empty)
        {
            return;
        }

        // Splits on single spaces, so doubled spaces give empty arguments that then fail parsing;
        // for example, "additem 3 5" gives additem, 3 and 5.
        string[] commandList = command.Split(new char[] {' '});

        // Echoed before dispatch so the handlers can swap it for a warning.
        m_linesPrinted.Add(command);
        // Command words are matched exactly and are case-sensitive.
        switch(commandList[0])
        {
            case "die":
                Die();
                break;
            case "enablemenu":
                if(commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing menu number!]");
                }
                else
                {
                    EnableMenu(commandList[1]);
                }
                break;
            case "startquest":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing quest id!]");
                }
                else
                {
                    StartQuest(commandList[1]);
                }
                break;
            case "enablecollectable":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing collectable id!]");
                }
                else
                {
                    EnableCollectable(commandList[1]);
                }
                break;
            case "addhunger":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing hunger value!]");
                }
                else
                {
                    AddHunger(commandList[1]);
                }
                break;
            case "addthirst":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing thirst value!]");
                }
                else
                {
                    AddThirst(commandList[1]);
                }
                break;
            case "enablerecipe":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing recipe id!]");
                }
                else
                {
                    EnableRecipe(commandList[1], true);
                }
                break;
            case "disablerecipe":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing recipe id!]");
                }
                else
                {
                    EnableRecipe(commandList[1], false);
                }
                break;
            case "enableallrecipes":
                EnableAllRecipes();
                break;
            case "disableallrecipes":
                DisableAllRecipes();
                break;
            case "emptyinventory":
                EmptyInventory();
                break;
            case "additem":
                if(commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing item id and quantity!]");
                }
                else if(commandList.Length < 3)
                {
                    RemoveLastAndAddWarning("[missing item quantity!]");
                }
                else
                {
                    AddItem(commandList[1], commandList[2]);
                }
                break;
            case "variable":
                if (commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing variable name and value!]");
                }
                else if (commandList.Length < 3)
                {
                    RemoveLastAndAddWarning("[missing variable value!]");
                }
                else
                {
                    ChangeVariable(commandList[1], commandList[2]);
                }
                break;
            case "setplayerspeed":
                if(commandList.Length < 2)
                {
                    RemoveLastAndAddWarning("[missing player speed!]");
                }
                else
                {
                    SetPlayerSpleed(commandList[1]);
                }
                break;
            default:
                // For an unknown command, the echo is replaced by an error with the command
                // highlighted in magenta.
                m_linesPrinted.RemoveAt(m_linesPrinted.Count - 1);
                m_linesPrinted.Add("[command <color=#ff00ffff>" + command + "</color> not valid!]");
                break;
        }

        // Once more than eight lines are held, every line but the newest is removed, so the output
        // restarts from one line; with nine lines, only the ninth stays.
        if(m_linesPrinted.Count > 8)
        {
            m_linesPrinted.RemoveRange(0, m_linesPrinted.Count - 1);
        }

        // The output is rebuilt from scratch each time, one line per entry.
        m_consoleOutput.text = string.Empty;
        for (int iLine = 0; iLine < m_linesPrinted.Count; iLine++)
        {
            m_consoleOutput.text += m_linesPrinted[iLine] + "\n";
        }

        // Commands enter the history even when they failed or were unknown. The oldest is dropped
        // beyond nine entries, and navigation resets to the blank slot.
        m_commandsSent.Add(command);
        if(m_commandsSent.Count > 9)
        {
            m_commandsSent.RemoveAt(0);
        }
        m_indexNavigation = m_commandsSent.Count;

        // ClearInput also refocuses the field so typing can continue.
        ClearInput();
    }

    private void SetInputText(string inpText)
    {
        m_commandLine.text = inpText;
        m_commandLine.ActivateInputField();
    }

    private void ClearInput()
    {
        SetInputText(string.Empty);
    }

    /// <summary>
    /// If no save spot has been reached yet, m_saveSpot becomes the current one. The field is then
    /// locked and the state forced to Playing before the player dies. playerDied is set after
    /// SetState, so a Playing event raised inside that call leaves the field locked.
    /// </summary>
    private void Die()
    {
        if(SaveSpot.currentSaveSpot == null)
        {
            SaveSpot.currentSaveSpot = m_saveSpot;
            SaveSpot.currentSaveSpotID = m_saveSpot.name;
            SaveLoadManager.SetActiveSaveSpotID(m_saveSpot.name);
        }

        m_commandLine.interactable = false;
        GameManager.instance.SetState(GameManager.States.Playing);
        playerDied = true;

        PlayerData.instance.Die(true);
    }

    /// <summary>
    /// Non-integer amounts, decimals included, are rejected with a warning; negative integers parse
    /// and are passed on.
    /// </summary>
    private void AddHunger(string amount)
    {
        int hunger = 0;
        if (int.TryParse(amount, out hunger))
        {
           PlayerData.instance.AddHunger(hunger, true);
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + amount + "</color>]");
        }
    }

    /// <summary>
    /// Same parsing as AddHunger, but routed to AddHydration.
    /// </summary>
    private void AddThirst(string amount)
    {
        int thirst = 0;
        if (int.TryParse(amount, out thirst))
        {
            PlayerData.instance.AddHydration(thirst, true);
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + amount + "</color>]");
        }
    }

    public void EnableRecipe(string recipeId, bool shouldEnable)
    {
        int recipeIdParsed = 0;
        if(int.TryParse(recipeId, out recipeIdParsed))
        {
            LoadCraftXML.instance.EnableRecipe(recipeIdParsed, shouldEnable, false);
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + recipeId + "</color>]");
        }
    }

    public void EnableAllRecipes()
    {
        LoadCraftXML.instance.EnableAllRecipes(true);
    }

    public void DisableAllRecipes()
    {
        LoadCraftXML.instance.EnableAllRecipes(false);
    }

    /// <summary>
    /// float.TryParse follows the current culture, so which decimal separator it accepts depends on
    /// that culture; "1.5" can fail where a comma is expected.
    /// </summary>
    public void SetPlayerSpleed(string amount)
    {
        float speed = 0;
        if (float.TryParse(amount, out speed))
        {
            PlayerData.instance.SetGlobalSpeed(speed);
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + amount + "</color>]");
        }
    }

    public void EmptyInventory()
    {
        Inventory.Clear();
    }

    public void ChangeVariable(string variable, string value)
    {
        LoadDialoguesXML.instance.SetVariable(variable, value);
    }

    /// <summary>
    /// Both numbers must parse and the id must resolve through LoadItemsXML before anything is
    /// added; the quantity is not range-checked here.
    /// </summary>
    public void AddItem(string itemId, string itemQuantity)
    {
        int idParsed = 0;
        int quantityParsed = 0;
        if (int.TryParse(itemId, out idParsed) && int.TryParse(itemQuantity, out quantityParsed))
        {
            if(LoadItemsXML.instance.GetItem(idParsed) != null)
            {
                Inventory.AddItem(idParsed, quantityParsed, true, true, true);
            }
            else
            {
                RemoveLastAndAddWarning("[invalid item id <color=#ff00ffff>" + itemId + "</color>]");
            }
        }
        else
        {
            RemoveLastAndAddWarning("[invalid numbers <color=#ff00ffff>" + itemId + " or " + itemQuantity + "</color>]");
        }
    }

    public void EnableMenu(string number)
    {
        int menuNumber = 0;
        if (int.TryParse(number, out menuNumber))
        {
            // Only 0, 1 and 2 are accepted and cast to MenuStates; other integers get a not-found
            // warning.
            if (menuNumber >= 0 && menuNumber < 3)
            {
                MenusManagerUI.instance.EnableMenu((MenusManagerUI.MenuStates)menuNumber, true);        
            }
            else
            {
                RemoveLastAndAddWarning("[menu id <color=#ff00ffff>" + number + "</color> not found.]");
            }
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + number + "</color>]");
        }
    }

    /// <summary>
    /// Like Die, this locks the field and forces Playing, sets its flag, then raises the event;
    /// ReviveConsole unlocks the field on a later change to Playing.
    /// </summary>
    public void EnableCollectable(string id)
    {
        int idNumber = 0;
        if (int.TryParse(id, out idNumber))
        {
            m_commandLine.interactable = false;
            GameManager.instance.SetState(GameManager.States.Playing);
            showingCollectableNotification = true;
            GameEvents.EnableCollectableTreasure(idNumber, true);

        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + id + "</color>]");
        }
    }

    public void StartQuest(string id)
    {
        int idNumber = 0;
        if (int.TryParse(id, out idNumber))
        {
            // Any integer reaches AwakeQuest; whether the id exists is not checked here.
            QuestManager.instance.AwakeQuest(idNumber);
        }
        else
        {
            RemoveLastAndAddWarning("[invalid number <color=#ff00ffff>" + id + "</color>]");
        }
    }
}
