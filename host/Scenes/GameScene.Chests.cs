// The game scene's chests and treasures, north-west of the start: a chest and a cacuá with their drops
// (items and a recipe), a canastra that opens after three shakes, a treasure on the ground.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Act = InteractableActions.Action;
using Drop = ChestInteractable.DropInfo;

public static partial class GameScene
{
    static void BuildChests()
    {
        List<Drop> Drops(params (int id, int n, bool recipe)[] d)
        {
            var l = new List<Drop>();
            foreach (var x in d) l.Add(new Drop { id = x.id, quant = x.n, isRecipe = x.recipe });
            return l;
        }
        Item<ChestInteractable>("Bau", new Vector3(-20, 0, 30), 10, Act.OPEN_CHEST, "drops", Drops((1009, 2, false), (1010, 3, false), (2006, 1, true)));
        var cacua = Item<Cacua>("Cacua", new Vector3(-10, 0, 30), 10, Act.OPEN_CHEST, "drops", Drops((1001, 1, false), (2002, 1, false)));
        cacua.towel = Builder.Go("Pano", cacua.transform);
        cacua.gameObject.AddComponent<CacuaCounter>();

        var basket = Item<Canastra>("Canastra", new Vector3(0, 0, 30), 11, Act.COLLECT, "treasureID", 2, "defaultAnimation", PlayerControls.ActionType.ACTION_COLLECT_CANASTRA,
            "openningSound", SoundManager.FxIndexes.NONE);
        var lid = basket.gameObject.AddComponent<Animator>();
        lid.AddClip(new AnimClip { Name = "Open", Loop = true, Parameter = "state", Value = 2 });
        basket.Set("myAnimator", lid, "puff", Builder.Go("Poeira", basket.transform).AddComponent<ParticleSystem>());
        Item<CollectableInteractable>("Tesouro", new Vector3(10, 0, 30), 11, Act.COLLECT, "treasureID", 3);
    }
}
