using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// The in-game menu and its tabs: inventory, crafting (cooking at a campfire) and quests. While
// playing, Tab or the pad's Back opens it at the current tab; in it, Tab or LB/RB go to the next
// or previous tab, Back closes it and Escape closes it through InputManagerUI (CheckHideOptions).
// A tab opens only once the story enabled it (EnableMenu, kept in the save). Only the shown tab's
// content is active, and the game state follows it (INVENTORY_MENU, CRAFT_MENU, QUEST_MENU). Its
// own object stays active; menuGroup is the menu's panel. It also starts the quest log (Init).
public class MenusManagerUI : MonoBehaviour
{
    public enum MenuStates
    {
        INVENTORY = 0,
        CRAFT = 1,
        QUESTS = 2
    }

    public static MenusManagerUI instance;

    [SerializeField]
    private CanvasGroup menuGroup;
    // By MenuStates: the content of each tab and its header.
    [SerializeField]
    private GameObject[] interfaces;
    [SerializeField]
    private GameObject[] tabs;
    [SerializeField]
    private Button mainButton;
    [SerializeField]
    private Text mainButtonText;
    [SerializeField]
    private CameraViewTexture camViewTexture;
    [SerializeField]
    private QuestMenu questMenu;
    [SerializeField]
    private float fadeDuration = 0.25f;

    // True while the menu was opened at a campfire, showing only cooking.
    public bool isOnFireCamp;

    private MenuStates currentInterface = MenuStates.INVENTORY;
    private bool[] availableMenus;
    private bool showing;
    private bool cookingEnabled;
    private bool onlyCooking;

    private static readonly GameManager.States[] menuGameStates = { GameManager.States.INVENTORY_MENU, GameManager.States.CRAFT_MENU, GameManager.States.QUEST_MENU };

    void Awake()
    {
        instance = this;
        availableMenus = SaveLoadManager.GetAvailabilityMenus();
        ShowTabs();
    }

    void Start()
    {
        questMenu.Init();
    }

    void OnEnable()
    {
        GameEvents.OnSetSaveData += SetThisForSave;
    }

    void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
    }

    void SetThisForSave(bool fromAutoSave = false)
    {
        SaveLoadManager.SetAvailabilityMenu(availableMenus);
    }

    void Update()
    {
        bool hasJoystick = InputController.HasJoystick();
        GameManager.States state = GameManager.instance.GetState();

        if (state == GameManager.States.Playing)
        {
            if (((hasJoystick && InputController.GetKeyDown(XBoxControllers.Back)) || Input.GetKeyDown(KeyCode.Tab)) && SelectAvailableInterface())
            {
                ShowCurrentInterface();
            }
        }
        else if (showing && state == menuGameStates[(int)currentInterface])
        {
            if (hasJoystick && InputController.GetKeyDown(XBoxControllers.Back))
            {
                Hide();
            }
            else if ((hasJoystick && InputController.GetKeyDown(InputController.RB_BUTTON)) || Input.GetKeyDown(KeyCode.Tab))
            {
                ChangeInterface(1);
            }
            else if (hasJoystick && InputController.GetKeyDown(InputController.LB_BUTTON))
            {
                ChangeInterface(-1);
            }
        }
    }

    // Moves the current tab to an enabled one; false when the story enabled none yet.
    private bool SelectAvailableInterface()
    {
        for (int i = 0; i < availableMenus.Length; i++)
        {
            int menu = ((int)currentInterface + i) % availableMenus.Length;
            if (availableMenus[menu])
            {
                currentInterface = (MenuStates)menu;
                return true;
            }
        }
        return cookingEnabled;
    }

    private void ChangeInterface(int direction)
    {
        if (onlyCooking)
        {
            return;
        }
        int menu = (int)currentInterface;
        for (int i = 0; i < availableMenus.Length; i++)
        {
            menu = (menu + direction + availableMenus.Length) % availableMenus.Length;
            if (availableMenus[menu])
            {
                break;
            }
        }
        if (menu != (int)currentInterface)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.MENU_NAV);
            SelectInterface((MenuStates)menu);
        }
    }

    private void SelectInterface(MenuStates menu)
    {
        if (currentInterface != menu && currentInterface == MenuStates.INVENTORY)
        {
            InventoryManager.instance.HideOptions();
        }
        interfaces[(int)currentInterface].SetActive(false);
        currentInterface = menu;
        mainButton.gameObject.SetActive(menu != MenuStates.INVENTORY);
        interfaces[(int)currentInterface].SetActive(true);
        GameManager.instance.SetState(menuGameStates[(int)menu]);
    }

    // Opens the menu at the current tab; next to a campfire it opens the crafting tab alone,
    // which then lists the cooking recipes.
    public void ShowCurrentInterface()
    {
        if (cookingEnabled)
        {
            isOnFireCamp = true;
            currentInterface = MenuStates.CRAFT;
            ShowOnlyCooking(true);
        }

        showing = true;
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.OPEN_MENU);
        EffectsManager.instance.FadeWithBlur(false, camViewTexture);
        GameEvents.HideCursor(false);
        menuGroup.gameObject.SetActive(true);
        menuGroup.DOKill();
        menuGroup.DOFade(1f, fadeDuration);
        SelectInterface(currentInterface);
        if (onlyCooking)
        {
            SetMainButtonText(CraftingManager.instance.GetMainBtnTranslation());
        }
    }

    public void SetCurrentInterface(MenuStates menu, bool show)
    {
        if (showing)
        {
            SelectInterface(menu);
            return;
        }
        currentInterface = menu;
        if (show)
        {
            ShowCurrentInterface();
        }
    }

    public void Hide()
    {
        if (!showing)
        {
            return;
        }
        showing = false;
        if (currentInterface == MenuStates.INVENTORY)
        {
            InventoryManager.instance.HideOptions();
        }
        interfaces[(int)currentInterface].SetActive(false);
        if (isOnFireCamp)
        {
            isOnFireCamp = false;
            InteractBox.instance.GetSelectedItem().SendMessage("ShowInteractionOnMenuClosed");
        }

        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLOSE_MENU);
        EffectsManager.instance.FadeWithBlur(true, camViewTexture);
        camViewTexture.HideScreenshot();
        GameEvents.HideCursor(true);
        GameManager.instance.SetState(GameManager.States.Playing);
        menuGroup.DOKill();
        menuGroup.DOFade(0f, fadeDuration).OnComplete(EndHiding);
    }

    private void EndHiding()
    {
        menuGroup.gameObject.SetActive(false);
    }

    // Escape closes the inventory item's option list first, then the menu.
    public void CheckHideOptions()
    {
        if (currentInterface == MenuStates.INVENTORY && InventoryManager.instance.GetOptionSelectorObj().activeSelf)
        {
            InventoryManager.instance.HideOptions();
        }
        else
        {
            Hide();
        }
    }

    public bool IsShowing()
    {
        return showing;
    }

    public void EnableMenu(MenuStates menu, bool enable)
    {
        availableMenus[(int)menu] = enable;
        ShowTabs();
    }

    public void ShowOnlyCooking(bool value)
    {
        onlyCooking = value;
        ShowTabs();
    }

    private void ShowTabs()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(onlyCooking ? i == (int)MenuStates.CRAFT : availableMenus[i]);
        }
    }

    public void EnableCooking(bool value)
    {
        cookingEnabled = value;
    }

    public bool IsCookingEnabled()
    {
        return cookingEnabled;
    }

    public void EnableMainButton(bool value)
    {
        mainButton.interactable = value;
    }

    public void SetMainButtonText(string text)
    {
        mainButtonText.text = text;
    }

    public CameraViewTexture GetCamViewTexture()
    {
        return camViewTexture;
    }
}
