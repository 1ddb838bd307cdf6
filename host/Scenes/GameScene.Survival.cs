// The game scene's survival, death and saving: the stats' decay rates, Cicera's praying and dying clips,
// the death screen's clip, the stats in the inventory, the shrine (SaveSpot "Oratorio", place 1), DeathTest (M),
// the PlayerPrefs save (SceneLoader; SaveManager inactive) and the save testers (inactive: tools a developer switches on).
using UnityEngine;
using UnityEngine.StandIn;
using PlayerAction = PlayerControls.ActionType;

public static partial class GameScene
{
    public static GameObject PrefsSave, SaveTesters;

    static void BuildSurvival()
    {
        // points lost per real second at aridity 1 (× the modifiers of the place; Clock.timeSpeed 60 = a game minute a second)
        Managers.GetComponent<PlayerData>().Set("hungerDecrease", 0.1f, "hydrationDecrease", 0.12f);
        Managers.AddComponent<DeathTest>();
        // Script Execution Order: the stats HUD wakes first, as PlayerData's Awake shows its alerts when a loaded stat is low
        Engine.ExecutionOrder[typeof(DisplayStatsHUD)] = -1;
        // the bars fill (screen prints filled images as bars)
        var hud = Hud.GetComponentInChildren<DisplayStatsHUD>();
        var inv = Menus.GetComponentInChildren<StatsInventory>(true);
        foreach (var i in new[] { hud.hungerFill, hud.hydrationFill, inv.hungerBar, inv.hydrationBar }) i.type = UnityEngine.UI.Image.Type.Filled;

        // praying: the beginning hides the HUD (SaveSpot.BeginPraying), the end gives back control; dying: her fall
        // ends in DieAnimationEventComplete (the death screen).
        var a = Player.GetComponent<Animator>();
        a.AddClip(new AnimClip { Name = "Pray", Length = 2.5f, Parameter = "action", Value = (int)PlayerAction.ACTION_PRAY,
            Events = { (0.4f, "EndBeginningAnim", null), (1.2f, "Pray", null), (2.5f, "EndAction", null) } });
        a.AddClip(new AnimClip { Name = "Death", Length = 2f, Parameter = "action", Value = (int)PlayerAction.ACTION_DEATH, Events = { (1.5f, "Fell", null) } });
        Player.AddComponent<DeathHold>();
        Hud.Find("DeathScreen").GetComponent<Animator>().AddClip(new AnimClip { Name = "death", Length = 4f, Events = { (4f, "disableAnimator", null) } });

        // the inventory's stats panel: its appear animation sets the numbers (StatsInventory.UpdateStats)
        var appear = inv.gameObject.AddComponent<Animator>();
        appear.DefaultState = "Appear";
        appear.AddClip(new AnimClip { Name = "Appear", Length = 0.5f, Events = { (0f, "UpdateStats", null) }, Next = "Shown" });
        appear.AddClip(new AnimClip { Name = "Shown", Loop = true });

        // the PlayerPrefs save: restored when the craft data loads (SceneLoader, awake before the loaders), written every
        // minute by SaveManager (its icon inside the HUD's saving icon) once a developer switches it on
        Managers.AddComponent<SceneLoader>();
        PrefsSave = Builder.Go("PrefsSave", Managers.transform, false);
        PrefsSave.Add<SaveManager>("saveIcon", Builder.Ui("PrefsSaveIcon", Hud.Find("SavingIcon"), false));
        SaveTesters = Builder.Go("SaveTesters", Managers.transform, false);
        foreach (var t in new[] { typeof(TesteSave), typeof(EraseData), typeof(ClearTesterSave) })
            Builder.Go(t.Name, SaveTesters.transform, false).AddComponent(t);
        SaveTesters.GetComponentInChildren<ClearTesterSave>(true).Set("m_buildVersion", "Build1");
    }

    // The shrine of the village: Cicera kneels at its load spot, the camera looks from its camera spot. Built before the
    // player, so that its Start (which restores the respawn point) runs before PlayerAnimator's Start puts her there.
    static void Shrine()
    {
        var s = Item<SaveSpot>("Oratorio", new Vector3(8, 0, -4), 21, InteractableActions.Action.COLLECT, "defaultAnimation", PlayerAction.ACTION_PRAY, "associatedPlaceIndex", 1);
        s.Set("loadSpot", Builder.Go("LoadSpot", s.transform).transform, "cameraSpot", Builder.Go("CameraSpot", s.transform).transform,
            "myAnimator", s.gameObject.AddComponent<Animator>(), "effect", Builder.Go("Glow", s.transform).AddComponent<ParticleSystem>());
        s.loadSpot.localPosition = new Vector3(0, 0, -1.5f);
        s.cameraSpot.localPosition = new Vector3(0, 2, -5);
    }
}

// Stands in for the player's Animator Controller holding the death state while "action" stays ACTION_DEATH: the fall's
// end (DieAnimationEventComplete) comes once per death, not again when the death sequence sets the action anew.
public class DeathHold : MonoBehaviour
{
    bool fell;
    void Update() { if (GetComponent<Animator>().GetInteger("action") != (int)PlayerControls.ActionType.ACTION_DEATH) fell = false; }
    void Fell() { if (!fell) { fell = true; GetComponent<PlayerControls>().DieAnimationEventComplete(); } }
}
