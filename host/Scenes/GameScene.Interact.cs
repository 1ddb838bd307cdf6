// The game scene's harvestables: one object of each kind in a row north-east of the start, and
// Cicera's action clips whose animation events hand the item over (PlayActionSound -> EndCollect) and end the action.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using PlayerAction = PlayerControls.ActionType;
using Act = InteractableActions.Action;
using Tool = EquipsManager.Equipments;

public static partial class GameScene
{
    static void BuildInteract()
    {
        ActionClips(Player.GetComponent<Animator>());
        Player.AddComponent<ActionTransitions>();
        var respawn = new object[] { "respawn", true, "AreaID", "Vila" };
        Harvest<Milho>("Milho", 4, 0, 1001, Tool.Knife, PlayerAction.ACTION_CUT, "originalTotal", 2).Set(respawn).Set(PieceFields(true));
        Harvest<PeFeijao>("PeFeijao", 8, 1, 1002, Tool.Knife, PlayerAction.ACTION_CUT, "originalTotal", 2).Set(respawn).Set(PieceFields(true));
        var m = Harvest<Mandioca>("Mandioca", 12, 2, 1003, Tool.Hoe, PlayerAction.ACTION_DIG, "originalTotal", 2).Set(respawn);
        m.Set("m_Animator", Pieces(m.gameObject, true), "piecesParent", m.transform.Find("Pieces"));
        var j = Harvest<Jerimum>("Jerimum", 16, 3, 1004, Tool.NONE, PlayerAction.ACTION_COLLECTGROUND, "isInfinity", true); // it counts its pieces itself
        j.pieces = Parts(j.transform, 3);
        var md = Harvest<Mandacaru>("Mandacaru", 20, 4, 1005, Tool.Knife, PlayerAction.ACTION_CUT_CONTINUOUS).Set(respawn);
        md.piecesPlace = Builder.Go("Fruits", md.transform).transform;
        Parts(md.piecesPlace, 3);
        Harvest<CoroaDeFrade>("CoroaDeFrade", 24, 5, 1006, Tool.Knife, PlayerAction.ACTION_CUT, "interaction_icon", (int)GameHudInteractionCatalog.HudInteractionIndexes.CUT).Set(respawn).piece = Parts(null, 1, "Crown")[0];
        Harvest<CoroaDeFrade>("PeJerimum", 44, 3, 1004, Tool.Hoe, PlayerAction.ACTION_DIG, "interaction_icon", (int)GameHudInteractionCatalog.HudInteractionIndexes.DIG, "steamAridaAchievmentKey", CoroaDeFrade.SteamAridaAchievmentKey.JERIMUM)
            .Set(respawn).piece = Parts(null, 1, "Pumpkin")[0]; // the hoe's JERIMUM use (HOE_ON_FIRE)
        Harvest<PeVagem>("PeVagem", 28, 6, 1007, Tool.NONE, PlayerAction.ACTION_COLLECTGROUND).Set(respawn).Set(PieceFields(true));
        Harvest<JoaoBarro>("JoaoBarro", 32, 7, 1008, Tool.NONE, PlayerAction.COLLECT_ABOVE, "interaction_icon", (int)GameHudInteractionCatalog.HudInteractionIndexes.COLLECT).Set(respawn).piece = Parts(null, 1, "Nest")[0];
        Item<StonePile>("StonePile", new Vector3(36, 0, 12), 8, Act.COLLECT);
        Item<PapelImposto>("PapelImposto", new Vector3(40, 0, 12), 9, Act.COLLECT, "scaleAmount", 0f);
    }

    // An interactable world object: a trigger box the InteractBox meets, a renderer to highlight, the script with its inspector values.
    static T Item<T>(string name, Vector3 pos, int nameId, Act act, params object[] kv) where T : InteractableITEM
    {
        var g = Builder.Go(name, pos, null);
        var box = g.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.5f, 0), "size", Vector3.one);
        var c = g.Add<T>("interactNameID", nameId, "actionType", act, "renderers", new List<Renderer> { g.AddComponent<MeshRenderer>() });
        if (c is CollectableITEM ci) ci.Set("rootTransform", g.transform, "defaultColliders", new List<Collider> { box });
        return c.Set(kv);
    }

    static Transform lastHarvest;
    static T Harvest<T>(string name, float x, int nameId, int itemId, Tool tool, PlayerAction anim, params object[] kv) where T : CollectableITEM
    {
        var c = Item<T>(name, new Vector3(x, 0, 12), nameId, Act.COLLECT, "itemId", itemId, "requiredTool", tool, "defaultAnimation", anim).Set(kv);
        lastHarvest = c.transform;
        return c;
    }

    // Children that stand for the pieces of a plant (parent: the last harvestable when null).
    static List<Transform> Parts(Transform parent, int n, string name = "Piece")
    {
        var l = new List<Transform>();
        for (int i = 0; i < n; i++) l.Add(Builder.Go(name + i, parent ?? lastHarvest).transform);
        return l;
    }

    // The pieces' holder with its animator and the CollectPieceAnimationData that animates them when collected.
    static Animator Pieces(GameObject g, bool data)
    {
        var p = Builder.Go("Pieces", g.transform);
        var anim = p.AddComponent<Animator>();
        anim.enabled = false;
        if (data) g.Add<CollectPieceAnimationData>("Animator", anim, "ObjectToHide", p, "TimeToHideObject", 1.2f);
        return anim;
    }
    static object[] PieceFields(bool data)
    {
        var anim = Pieces(lastHarvest.gameObject, data);
        return new object[] { "m_piecesPlace", anim.transform, "collectPieceAnimationData", lastHarvest.GetComponent<CollectPieceAnimationData>(), "m_animator", anim };
    }

    // Cicera's action clips, started by the Animator int "action" (PlayerControls.DoAction). Their events are
    // PlayerControls' animation events: PlayActionSound collects (EndCollect), EndAction/StopAction end the action.
    static void ActionClips(Animator a)
    {
        void Clip(string name, PlayerAction act, float len, params (float, string, object)[] ev)
        {
            var c = new AnimClip { Name = name, Length = len, Parameter = "action", Value = (int)act, Loop = name.EndsWith("Loop") };
            c.Events.AddRange(ev);
            a.AddClip(c);
        }
        (float, string, object) E(float t, string m, object arg = null) => (t, m, arg);
        Clip("Dig", PlayerAction.ACTION_DIG, 1.2f, E(0.2f, "EquipHoe"), E(0.7f, "PlayActionSound"), E(1.1f, "UnequipHoe"), E(1.2f, "EndAction"));
        Clip("Cut", PlayerAction.ACTION_CUT, 1f, E(0.1f, "EquipKnife"), E(0.5f, "PlayActionSound"), E(0.9f, "UnequipKnife"), E(1f, "EndAction"));
        Clip("CollectGround", PlayerAction.ACTION_COLLECTGROUND, 1f, E(0.5f, "PlayActionSound"), E(1f, "EndAction"));
        Clip("CollectAbove", PlayerAction.COLLECT_ABOVE, 1f, E(0.5f, "PlayActionSound"), E(1f, "EndAction"));
        // Cutting on and on (Mandacaru): each loop collects and ends a cut; with no action left it goes to its end clip.
        Clip("CutLoop", PlayerAction.ACTION_CUT_CONTINUOUS, 1f, E(0.1f, "EquipKnife"), E(0.5f, "PlayActionSound"), E(0.8f, "EndCut"), E(0.99f, "ToStateWhenNoAction", "CutEnd"));
        a.AddClip(new AnimClip { Name = "CutEnd", Length = 0.3f, Events = { (0.1f, "UnequipKnife", null), (0.3f, "EndAction", null) } });
        Clip("Search", PlayerAction.ACTION_SEARCH, 0.8f, E(0.6f, "DoSearchLoop"));
        Clip("SearchLoop", PlayerAction.ACTION_SEARCH_LOOP, 1f);
        Clip("SearchEnd", PlayerAction.ACTION_SEARCH_END, 0.5f, E(0.5f, "EndAction"));
        Clip("Grind", PlayerAction.ACTION_GRIND, 2f, E(0.2f, "ShowGrindSmoke", 1), E(1.8f, "ShowGrindSmoke", 0), E(2f, "EndAction"));
        Clip("ShakeBasket", PlayerAction.ACTION_COLLECT_CANASTRA, 0.8f, E(0.4f, "PlayActionSound"), E(0.8f, "StopAction"));
        Clip("OpenGate", PlayerAction.ACTION_OPEN_GATE, 1f, E(1f, "EndAction"));
    }
}

// Stands in for the player's Animator Controller transition out of a looping action state when "action" is back to 0.
public class ActionTransitions : MonoBehaviour
{
    void ToStateWhenNoAction(string state)
    {
        var a = GetComponent<Animator>();
        if (a.GetInteger("action") == 0) a.Play(state);
    }
}
