/*
 * ClearInstances logs a message and then sets the static instance field of each listed game system
 * to null. After it runs, none of those fields holds a reference from before the call.
 */
using UnityEngine;

public class InstancesManager {
    public InstancesManager instancesManager;

    /// <summary>
    /// Only the systems listed here are reset, so a new system with a static instance has to be
    /// added to this list to be cleared too.
    /// </summary>
    public static void ClearInstances(){

        Debug.Log("Clearing instances");

        PlayerControls.instance = null;

        CameraControlBradenor.instance = null;

        CinematicCamera.instance = null;
        
        EffectsManager.instance = null;

        NewLoadQuestsXML.instance = null;

        NewChestUI.instance = null;

        Clock.instance = null;

        EquipsManager.instance = null;

        PlacementEventManager.instance = null;
        
        PlacementUI.instance = null;

        GroundTexRetriever.instance = null;

        PlayerData.instance = null;

        InteractBox.instance = null;

        SoundManager.instance = null;

        CutscenesManager.instance = null;

        ToolTipSystem.instance = null;

        QuestTracker.instance = null;

        MinimapSettings.instance = null;

        MinimapMarker.instance = null;

        Fog.instance = null;

        MenusManagerUI.instance = null;

        InteractName.instance = null;

        QuestMenu.instance = null;

        NotificationSystem.instance = null;

        SaveManager.instance = null;

        LoadCraftXML.instance = null;

        AreasManager.instance = null;

        CraftingManager.instance = null;

        StatsMasks.instance = null;
        
        InventoryManager.instance =  null;

        QuestManager.instance = null;

        TutorialSystem.instance = null;

        DialogueSystem.instance = null;

        DisplayStatsHUD.instance = null;

        LoadScriptXML.instance = null;

        LoadDialoguesXML.instance = null;

    }
}
