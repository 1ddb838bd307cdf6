// The game scene's world objects, in two rows north-west of the start: blocks to cut or dig, the main gate, a fence,
// the village well "Roda", a cacimba to dig, the trough with its cow, a bench, Tião's and Firmina's houses, things
// to observe, four banners with the last one and the final trigger, the sharpener; Tião's grave "CovaTiao" and the
// branches "Galhos" among the transient objects (the scripts find them there); goat droppings and the bell.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using PlayerAction = PlayerControls.ActionType;
using Act = InteractableActions.Action;
using Tool = EquipsManager.Equipments;

public static partial class GameScene
{
    static void BuildWorldObjects()
    {
        Vector3 P(float x, float z = 18) => new Vector3(x, 0, z);
        GameObject Child(Component c, string n, bool on = true) => Builder.Go(n, c.transform, on);

        Blocks();
        var gate = Item<Gate>("Porteira", P(-30), 12, Act.ENTER_PLACE, "mainGate", true, "requiredItem", 1010, "feedbackIDNoItem", 1, "defaultAnimation", PlayerAction.ACTION_OPEN_GATE);
        gate.gameObject.AddComponent<Animator>().AddClip(new AnimClip { Name = "Opening", Parameter = "state", Value = 1, Next = "Open" });
        gate.GetComponent<Animator>().AddClip(new AnimClip { Name = "Open", Loop = true, Parameter = "state", Value = 2 });
        var bar = Child(gate, "Barreira");
        bar.Add<BoxCollider>("size", new Vector3(3, 2, 0.2f));
        gate.Set("meshObject", Child(gate, "Madeira"), "physicsCollider", bar, "m_openedPorteira", Child(gate, "Aberta", false));

        var fenceRoot = Builder.Go("Cercado", P(-25), null);
        fenceRoot.AddComponent<Animator>().AddClip(new AnimClip { Name = "Opening", Length = 1f, Parameter = "open", Next = "Open" });
        fenceRoot.GetComponent<Animator>().AddClip(new AnimClip { Name = "Open", Loop = true });
        Item<Fence>("Cerca", P(-25), 13, Act.COLLECT, "fenceName", "Cerca").transform.SetParent(fenceRoot.transform, true);

        Well(Builder.Go("Poco", P(-20), null).transform, "Roda", 0);
        var area = Builder.Go("CacimbaArea", P(-15), null).transform;
        var dig = Item<CacimbaSpot>("Cacimba", P(-15), 15, Act.DIG, "requiredTool", Tool.Hoe, "parentObject", area);
        dig.transform.SetParent(area, true);
        dig.Set("whell", Well(area, "RodaCacimba", 2), "tamp", Child(dig, "Tampa"), "m_highlight_object", Child(dig, "Brilho").transform,
            "m_playerSpots", new[] { Builder.Go("SpotPlayer", P(-13, 16), area).transform }, "m_cameraSpots", new[] { Builder.Go("SpotCamera", P(-13, 22), area).transform });

        var pen = Builder.Go("Curral", P(-10), null).transform;
        var cow = Builder.Go("Vaca", P(-10, 15), pen).AddComponent<Cow>();
        var cowAnim = cow.gameObject.AddComponent<Animator>();
        cowAnim.AddClip(new AnimClip { Name = "Eating", Loop = true, Parameter = "eating", Value = true });
        cowAnim.AddClip(new AnimClip { Name = "CowIdle", Loop = true, Parameter = "eating", Value = false });
        var trough = Item<Cocho>("Cocho", P(-10), 16, Act.FILL_COCHO, "targetCow", cow);
        trough.transform.SetParent(pen, true);
        trough.Set("tamp", Child(trough, "Capim", false).transform, "m_collider", trough.GetComponent<Collider>());

        var benches = Builder.Go("Bancos");
        var bench = Item<Bench>("Banco", new Vector3(0, 0, 3.5f), 17, Act.TALK, "m_benchName", "Banco", "m_playerPositionScript", "banco_pos");
        bench.GetComponent<BoxCollider>().size = new Vector3(3, 2, 4); // Cicera stands up inside it (script banco_pos), so she leaves it by walking
        bench.Set("m_light", Child(bench, "Luz", false), "m_benchsActivator", benches.Add<BenchsActivator>("benchs", new[] { bench }), "m_collider", bench.GetComponent<Collider>());

        var firmina = Builder.Go("CasaFirmina", P(0, 15), null);
        firmina.Add<FirminaHouse>("colliderFirminaActive", firmina.Add<BoxCollider>("isTrigger", true), "feedbackLight", Builder.Go("Luz", firmina.transform));
        var house = Item<TiaoHouse>("CasaTiao", P(0), 18, Act.ENTER_PLACE, "cutsceneScript", "casa_tiao", "nextQuestScript", "depois_casa", "firminaHouseActive", firmina.GetComponent<FirminaHouse>());
        house.Set("doorFeedback", Child(house, "Porta", false), "lightFeedback", Child(house, "Luz"));

        Item<ObservableItem>("RodaVelha", P(-40, 24), 14, Act.OBSERVE, "observationID", 3);

        // the banners: each opens a phrase of the poem; the fourth calls the final script and lights the last banner
        var banners = Builder.Go("Estandartes");
        ParticleSystem Fx(Component c, string n) => Child(c, n).AddComponent<ParticleSystem>();
        var last = Item<LastStandard>("UltimoEstandarte", P(-15, 24), 24, Act.OBSERVE, "observationID", 10);
        last.Set("HighlightParticle", Fx(last, "Destaque"), "particleToStop", Fx(last, "Brilho"), "particleStandard", Fx(last, "Bandeira"), "colliderToDisable", Child(last, "Bloqueio"));
        var fog = Builder.Go("NevoaFinal", P(44, -44), null);
        fog.Add<BoxCollider>("isTrigger", true, "size", new Vector3(4, 4, 4));
        banners.Add<QuestFinalCinematicTrigger>("LastStandard", last, "TriggerFog", fog.AddComponent<TriggerFogFinal>());
        for (int i = 1; i <= 4; i++)
        {
            var s = Item<StandardInteractable>("Estandarte" + i, P(-40 + 5 * i, 24), 24, Act.COLLECT, "standardID", i, "phraseID", i - 1, "defaultAnimation", PlayerAction.ACTION_OPEN_GATE);
            var block = Child(s, "Bloqueio");
            s.Set("roadBlock", block.Add<BoxCollider>("size", new Vector3(2, 2, 0.2f)), "particle", Fx(s, "Poeira"), "particleInStandard", Fx(s, "Brilho"), "positionParticleBlock", block.transform);
        }

        Item<Amolador>("Amolador", P(-10, 24), 20, Act.GRIND);

        // transient objects: Tião's grave (script "cova" turns it to its second observation) and the branches it enables
        Item<CovaTiao>("CovaTiao", P(-5, 24), 28, Act.OBSERVE, "observationID", 1, "m_alternativeObservationIDs", new[] { 2 }, "observableTrigger", "Cova")
            .transform.SetParent(Transients.transform, true);

        var poo = Builder.Go("CocoDeBode", P(-40, -26), null);
        poo.Add<BoxCollider>("isTrigger", true, "size", new Vector3(2.5f, 2, 2.5f));
        poo.AddComponent<GoatPoo>();

        var bell = Builder.Go("Sino", P(-44, -44), null);
        bell.Add<BoxCollider>("isTrigger", true, "size", new Vector3(6, 4, 6));
        var bellSource = Scenes.Source(bell.transform, "Badalo");
        bellSource.clip = Builder.Clip("Audio/Sfx/sino");
        var sino = bell.Add<Sino>("customAudioSource", bellSource.gameObject.AddComponent<CustomAudioSource>());
        var stop = Builder.Go("SinoParar", P(-44, -34), null);
        stop.Add<BoxCollider>("isTrigger", true, "size", new Vector3(3, 4, 3));
        stop.Add<StopBellSoundTrigger>("m_bell", sino);
    }

    // A well's wheel: it fills an empty pot (2002) with water (2001), three times; its state is kept under its parent's name.
    static Whell Well(Transform parent, string name, float dx)
    {
        var w = Item<Whell>(name, parent.position + new Vector3(dx, 0, 0), 14, Act.COLLECT, "itemId", 2001, "requiredItem", 2002, "originalTotal", 3,
            "defaultAnimation", PlayerAction.ACTION_COLLECTGROUND, "parentName", parent);
        w.transform.SetParent(parent, true);
        w.gameObject.AddComponent<AudioSource>();
        w.waterPlane = Builder.Go("Agua", w.transform).transform;
        return w;
    }

    // Blocks in the way: a catingueira to cut with the knife, rubble to dig with the hoe, and the branches (transient,
    // off until the script "cova"); each piece fades out once worked and the block stays open in the save.
    static void Blocks()
    {
        void MakeBlock(string name, Vector3 pos, Block.ActionTypes type, Tool tool, Act act, string trigger, Transform parent = null, bool on = true)
        {
            var b = Item<Block>(name, pos, 27, act, "ActionType", type, "requiredTool", tool, "blockQuestTrigger", trigger);
            if (parent != null) b.transform.SetParent(parent, true);
            var piece = Builder.Go("Galhada", b.transform);
            var anim = piece.AddComponent<Animator>();
            anim.enabled = false;
            piece.Add<CollectPieceAnimationData>("Animator", anim, "ObjectToHide", piece, "TimeToHideObject", 1f);
            b.Set("cutPiece", piece, "collider", b.GetComponent<Collider>());
            b.gameObject.SetActive(on);
        }
        MakeBlock("Catingueira", new Vector3(-40, 0, 18), Block.ActionTypes.Cut, Tool.Knife, Act.CUT, "Block");
        MakeBlock("Entulho", new Vector3(-35, 0, 18), Block.ActionTypes.Dig, Tool.Hoe, Act.DIG, "Block");
        MakeBlock("Galhos", new Vector3(0, 0, 24), Block.ActionTypes.Cut, Tool.Knife, Act.CUT, "", Transients.transform, false);
    }
}
