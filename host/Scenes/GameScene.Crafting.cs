// The game scene's part of crafting and the inventory's items: a scenery campfire to cook at,
// the placement cursor with the placeable campfire and trap (recipes 2005, 2006), Cicera's placing
// animation, and a few items lying on the ground west of the start (ItemScene: walking into one picks it up).
using UnityEngine;
using UnityEngine.StandIn;

public static partial class GameScene
{
    static void BuildCrafting()
    {
        var fire = Builder.Go("CenarioFirecamp", new Vector3(-14, 0, -4));
        fire.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.5f, 0));
        fire.Add<CenarioFirecamp>("id", 2005, "interactNameID", 22, "actionType", InteractableActions.Action.COOK);

        var cursor = Builder.Go("PlacementCursor");
        var particles = new[] { Builder.Go("CraftParticle", cursor.transform).AddComponent<ParticleSystem>() };
        Managers.GetComponent<PlacementEventManager>().Set("cursor", cursor.Add<PlacementCursor>("cursorModel", Builder.Go("CursorModel", cursor.transform, false), "craftParticles", particles),
            "placementPrefabs", new PlacementObject[] { Placeable<Firecamp>("Fogueira", 2005, 22, InteractableActions.Action.COOK), Placeable<Trap>("Armadilha", 2006, 23, InteractableActions.Action.COLLECT) });
        // placing (action 7): its sound, the craft particle at the cursor, then back to play
        Player.GetComponent<Animator>().AddClip(new AnimClip { Name = "Placement", Length = 1.5f, Parameter = "action", Value = (int)PlayerControls.ActionType.ACTION_PLACEMENT,
            Events = { (0.4f, "CraftingSFX", null), (0.8f, "PlayCraftParticle", 0), (1.5f, "EndAction", null) } });

        // items on the ground: corn, beans, a pot of water, twigs, stones, clay, a cavy
        int[] ids = { 1001, 1001, 1001, 1002, 1002, 2001, 1010, 1010, 1010, 1009, 1009, 1008, 1011 };
        for (int i = 0; i < ids.Length; i++)
        {
            var g = Builder.Go("Ground" + ids[i] + "_" + i, new Vector3(-20 - 4 * (i % 5), 0, -10 - 4 * (i / 5)));
            g.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.5f, 0));
            g.Add<ItemScene>("id", ids[i]);
        }
    }

    // A placeable object: held at the cursor until placed; its interaction trigger; a campfire burns 5 lives
    // of 3 game minutes each, a trap catches a cavy (1011) and lasts 60 of its ticks.
    static T Placeable<T>(string name, int id, int nameId, InteractableActions.Action action) where T : PlacementObject
    {
        var g = new GameObject(name);
        var col = g.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.5f, 0));
        var p = g.Add<T>("id", id, "interactNameID", nameId, "actionType", action, "interactCol", col, "rootTransform", g.transform);
        if (p is Firecamp f)
        {
            var fire = Builder.Go("Fire", g.transform, false);
            f.Set("fire", fire, "fireParticle", fire.AddComponent<ParticleSystem>(), "myASource", Scenes.Source(g.transform, "FireSound"), "timeToConsume", 3);
            f.myASource.clip = Builder.Clip("Audio/Sfx/fogueira");
            f.myASource.loop = true;
        }
        else p.Set("items", new System.Collections.Generic.List<int> { 1011 }, "fillMod", 1f, "lifeSpam", 60, "amountCollected", 1, "feedbackIDDefault", 17);
        Builder.Prefab(g);
        return p;
    }
}
