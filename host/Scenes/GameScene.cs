// The game scene: the managers, the player, the camera (HUD and cutscenes in GameScene.Ui.cs, menus in GameScene.Menus.cs).
// World objects come from other files of this partial class: every static method named Build<Something>
// (e.g. BuildWorldObjects in GameScene.WorldObjects.cs) runs after these, in name order; they find what they need here
// by the public fields below (Player's Animator takes more clips with AddClip, e.g. for its actions;
// Managers holds the managers, e.g. PlacementEventManager to complete).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameScene
{
    public const int Ground = 8, Walls = 9;
    public static GameObject Player, Transients, Managers;
    public static Camera MainCamera;
    public static Transform Hud, Menus;
    static ButtonsXMLData ButtonsData;

    public static void Build()
    {
        MainCamera = Scenes.Camera("Cameras");
        MainCamera.gameObject.AddComponent<PostProcessVolume>().profile.AddSettings<ColorGrading>();
        MainCamera.gameObject.AddComponent<PostProcessingController>();
        Managers = Builder.Go("GameManager");
        Managers.AddComponent<QuestManager>(); // starts (loads the quest sprites) before the quest log does
        Transients = Builder.Go("TransientObjects");
        Scenes.Saves();
        Scenes.Sound();
        Scenes.UITexts();
        Scenes.EventSystem();
        Terrain();
        Shrine(); // before the player (GameScene.Survival.cs)
        MakePlayer();
        MakeCamera();
        Loaders();
        Ui();
        MenusUi();
        Panels();
        Cutscenes();
        Managers.Add<GameManager>("state", GameManager.States.Loading, "transientObjects", Transients, "canvas", Hud.gameObject,
            "cameraUI", MainCamera, "canvasRect", Hud.GetComponent<RectTransform>());
        Managers.AddComponent<Clock>();
        Managers.AddComponent<PlayerData>();
        Managers.Add<LoadScriptXML>("sceneScript", Builder.Xml("script"));
        Managers.Add<PlacementEventManager>();
        Managers.AddComponent<GPTimer>();
        Managers.AddComponent<SoundEmittersManager>();
        Managers.Add<RespawnManager>("PlayerTransform", Player.transform, "Areas", new[] { new RespawnManager.Area { AreaID = "Vila", TimeToRespawn = 120 } });
        var focus = Builder.Go("FocusCamera", MainCamera.transform, false);
        focus.AddComponent<Camera>();
        Managers.Add<CameraEffectsController>("focusCamera", focus, "focusCameraObjs", focus.Add<FocusCameraObjects>("focusLayer", 31));
        Managers.Add<ParticlesPlayer>("particles", Enumerable.Range(0, 6).Select(i => Builder.Go("Particle" + i, Managers.transform).AddComponent<ParticleSystem>()).ToArray());
        foreach (var m in typeof(GameScene).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name.StartsWith("Build") && m.Name != "Build").OrderBy(m => m.Name))
            try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); } // one builder's fault leaves the others' objects
    }

    static void Loaders()
    {
        var l = Builder.Go("Loaders");
        l.AddComponent<LoadItemsXML>();
        l.AddComponent<LoadCraftXML>();
        l.Add<NewLoadQuestsXML>("questsFile", Builder.Xml("quests"));
        l.Add<LoadDialoguesXML>("m_xmlFiles", new[] { "firmina", "banco", "cerca", "saida" }
            .Select(n => new LoadDialoguesXML.XMLFiles { m_dialogueScriptFile = Builder.Xml("Dialogues/" + n), m_dialogueTextsFile = Builder.Xml("Dialogues/texts") }).ToArray());
        l.Add<LoadInteractionsXML>("interactionsFile", Builder.Xml("feedbacks"), "observationsFile", Builder.Xml("observations"));
        l.Add<LoadPopupTutorialXML>("popupsXML", Builder.Xml("popups"));
        l.AddComponent<LoadPlacesNamesXML>();
        l.AddComponent<LoadCollectablesXML>().Fill();
        l.Add<LoadHelpTexts>("helpFile", Builder.Xml("help"), "buttonsData", ButtonsData = l.AddComponent<ButtonsXMLData>());
        MainCamera.gameObject.AddComponent<CinematicCamera>(); // it moves the transform it sits on
    }

    // Flat ground (layer 8) with its texture map: ground everywhere, a patch of bush (step type 2) east of the start.
    static void Terrain()
    {
        var g = Builder.Go("Terrain", new Vector3(-50, 0, -50));
        g.layer = Ground; g.tag = "ground";
        var data = new TerrainData { size = new Vector3(100, 20, 100) };
        var map = new float[100, 100, 8];
        for (int z = 0; z < 100; z++) for (int x = 0; x < 100; x++) map[z, x, x >= 55 && x < 65 && z >= 45 && z < 60 ? (int)PlayerControls.StepType.Bush : (int)PlayerControls.StepType.Ground] = 1f;
        data.SetAlphamaps(0, 0, map);
        g.AddComponent<Terrain>().terrainData = data;
        g.AddComponent<TerrainCollider>().terrainData = data;
    }

    // The player: controls, animator with its clip table, ground placer, footsteps, save of place and veil.
    static void MakePlayer()
    {
        var p = Player = Builder.Go("Player", Vector3.zero);
        p.tag = "Player";
        var model = Builder.Go("Cicera", p.transform);
        GameObject Part(string n, bool on = false) => Builder.Go(n, model.transform, on);
        p.AddComponent<Rigidbody>();
        p.Add<CapsuleCollider>("center", new Vector3(0, 0.9f, 0), "height", 1.8f, "radius", 0.3f);
        var anim = p.AddComponent<Animator>();
        PlayerClips(anim);
        var placer = p.AddComponent<UtilsGroundPlacer>();
        p.AddComponent<GroundTexRetriever>();
        p.AddComponent<StepsCollision>();
        p.Add<PlayerControls>("utilsGroundPlacer", placer, "wallsLayer", 1 << Walls, "hoeHand", Part("HoeHand"), "knifeHand", Part("KnifeHand"),
            "hoeBack", Part("HoeBack"), "hoeRopeBack", Part("HoeRope"), "knifeBelt", Part("KnifeBelt"), "knifeSwordBelt", Part("KnifeSheath"),
            "grindSmokeObj", Part("GrindSmoke"), "stepSmoke", Part("StepSmoke", true).AddComponent<ParticleSystem>());
        p.Add<PlayerAnimator>("myAnim", anim, "myId", "Cicera", "m_veil", Part("Veil"));
        var box = Builder.Go("InteractBox", p.transform);
        box.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.9f, 0.8f), "size", new Vector3(1.2f, 1.8f, 1.2f));
        box.AddComponent<InteractBox>();
        var target = Builder.Go("CameraTarget");
        target.Add<CameraTarget>("player", p.transform, "offset", new Vector3(0, 1.4f, 0), "distance", 0f, "shiftDisplacement", 0f);
    }

    // Cicera's animation clips: idle; walking and running (ignite reaches 1) with a footstep at each half; actions and movements.
    static void PlayerClips(Animator a)
    {
        a.DefaultState = "Idle";
        a.AddClip(new AnimClip { Name = "Idle", Length = 2f, Loop = true, Parameter = "ignite", Value = 0f, Events = { (2f, "EndOfAnimation", "Idle") } });
        a.AddClip(new AnimClip { Name = "Move", Length = 0.7f, Loop = true, Parameter = "ignite", Value = 1f, Events = { (0.15f, "PlayFootStep", null), (0.5f, "PlayFootStep", null) } });
        a.AddClip(new AnimClip { Name = "Distraction", Length = 3f, Parameter = "Distraction" });
    }

    // The camera follows the CameraTarget (CameraControlBradenor) with its wall/ground probes.
    static void MakeCamera()
    {
        var c = MainCamera;
        var g = c.gameObject;
        g.transform.position = new Vector3(0, 2.5f, -4);
        Transform P(string n) => Builder.Go(n).transform;
        g.AddComponent<Cinemachine.CinemachineBrain>();
        g.AddComponent<UnityStandardAssets.ImageEffects.DepthOfField>();
        g.Add<CameraControlBradenor>("cameraRef", c, "vignete", g.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>(),
            "collorCorrection", g.AddComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>(), "groundLayer", 1 << Ground, "wallsLayer", 1 << Walls,
            "target", GameObject.Find("CameraTarget").transform, "targetOffset", new Vector3(0, 0.3f, 0), "baseDistance", 4f,
            "leftPoint", P("CamLeft"), "rightPoint", P("CamRight"), "backPoint", P("CamBack"), "heightPoint", P("CamHeight"),
            "lookAtCenter", P("LookCenter"), "lookAtLeft", P("LookLeft"), "lookAtRight", P("LookRight"),
            "targetPosWithOffsetTrans", P("CamTargetWithOffset"), "minimumPointTrans", P("CamMinimum"), "targetPointTrans", P("CamTargetPoint"));
        var cm = Builder.Go("Cinemachine");
        var dir = Builder.Go("TiaoHouseTimeline", cm.transform).AddComponent<PlayableDirector>();
        cm.Add<CinemachineController>("brainCamera", g.GetComponent<Cinemachine.CinemachineBrain>(), "directors", new[] { dir },
            "animationCinemachine", Builder.Go("CinemachineAnimation", cm.transform).AddComponent<Animator>());
    }
}
