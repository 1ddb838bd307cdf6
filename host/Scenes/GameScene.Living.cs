// The living world in the game scene: the spawn areas that AreasManager fills from XML/spawnData (their prefabs are
// copies of the scene's harvestables), the hen, the goat (Walker), the lizard (Calango) and the wanderer who stops to talk
// (InteractableNPCWalker), the look before and after the veil, the village exit and mountain fog zones, a thorny cactus
// (ScenarioCollisionItem), a lamp (LightSource), the props and terrain colliders switched by the player's area.
// The final fog (TriggerFogFinal, "NevoaFinal") is in GameScene.WorldObjects.cs.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Asset = AreasManager.PossibleAssets;

public static partial class GameScene
{
    static void BuildLiving()
    {
        // spawn areas: 0 west of the village (3 spots), 1 north-west (2 spots)
        var spawn = Builder.Go("SpawnAreas");
        Transform[] Spots(int area, params float[] xz) => Enumerable.Range(0, xz.Length / 2).Select(i => Builder.Go($"Area{area}_Spot{i}", new Vector3(xz[2 * i], 0, xz[2 * i + 1]), spawn.transform).transform).ToArray();
        spawn.Add<AreasManager>("areas", new[] { new AreasManager.Area { id = 0, spawnPoints = Spots(0, -44, 0, -44, 6, -44, 12) }, new AreasManager.Area { id = 1, spawnPoints = Spots(1, -44, 36, -38, 42) } },
            "prefabs", new[] { Asset.Milho, Asset.PeFeijao, Asset.Jerimum, Asset.PeVagem }.Select(a => new AreasManager.AssetPrefab { type = a, prefab = SpawnPrefab(a.ToString()) }).ToArray());
        spawn.AddComponent<LoadSpawnXML>();

        // animals: the hen flees from Cicera, the goat walks its path, the lizard runs off when she comes near
        var hen = Builder.Go("Galinha", new Vector3(-12, 0, -30));
        var henSpots = Builder.Go("GalinhaSpots", hen.transform);
        foreach (var p in new[] { new Vector3(-16, 0, -30), new Vector3(-8, 0, -30), new Vector3(-12, 0, -26), new Vector3(-12, 0, -36) }) Builder.Go("Spot", p, henSpots.transform);
        hen.Add<Chicken>("_positions", henSpots.transform.Cast<Transform>().ToArray(), "_mNavMeshAgent", hen.Add<NavMeshAgent>("speed", 1.5f), "_mAnimation", hen.AddComponent<Animation>(),
            "_changePositionWithTime", true, "_selectRandomNewPosition", true, "_waitUntilReachDestination", true, "_minTimeToChangePosition", 3f, "_maxTimeToChangePosition", 6f,
            "_fleeBehaviourData", new Chicken.FleeBehaviourData { objectToAvoid = Player.transform, distanceToStartFleeing = 4, fleeSpeedMultiplier = 2 },
            "_pursueBehaviourData", new Chicken.PursueBehaviourData { target = Player.transform, rangeToStartPursuing = 3, pursuingSpeedMultiplier = 1.5f },
            "_idleAnimations", new[] { "idle", "peck" }, "_walkAnimation", "walk", "_runAnimations", new[] { "run", "chase" });
        Walking<Walker>("Cabra", Walker.MovementType.PATH, -40, -30, -40, -40, -30, -40);
        Walking<Calango>("Calango", Walker.MovementType.RANDOM, -44, -20, -40, -16, -48, -16).Set("player", Player.transform, "distanceToStartFleeing", 2f, "runThreshold", 3f, "canRepeatPosition", false);

        // the wanderer: walks back and forth on the road north, stops when Cicera faces him, talks (dialogue "Andarilho")
        var w = Builder.Go("Andarilho", new Vector3(-4, 0, 40));
        w.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 0.9f, 0), "size", new Vector3(1, 1.8f, 1));
        w.Add<InteractableNPCWalker>("npcName", "Andarilho", "actionType", InteractableActions.Action.TALK, "interactNameID", 30, "renderers", new System.Collections.Generic.List<Renderer> { w.AddComponent<MeshRenderer>() },
            "movementType", Walker.MovementType.PATH, "pathPositions", new[] { new Vector3(-4, 0, 40), new Vector3(4, 0, 40) }.Select(p => Builder.Go("AndarilhoSpot", p).transform).ToList(),
            "myNavMeshAgent", w.Add<NavMeshAgent>("speed", 1f));
        var dialogues = GameObject.Find("Loaders").GetComponent<LoadDialoguesXML>();
        var files = (LoadDialoguesXML.XMLFiles[])typeof(LoadDialoguesXML).GetField("m_xmlFiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialogues);
        dialogues.Set("m_xmlFiles", files.Append(new LoadDialoguesXML.XMLFiles { m_dialogueScriptFile = Builder.Xml("Dialogues/andarilho"), m_dialogueTextsFile = Builder.Xml("Dialogues/texts") }).ToArray());

        // the look of the land: before the veil (clear) and after it (dusty); the veil on a loaded game gives the latter
        var env = Builder.Go("Environment");
        var sky = Builder.Go("Skybox", env.transform);
        sky.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Skybox/Blended"));
        var skyCam = Builder.Go("SkyCamera", env.transform).AddComponent<Camera>();
        skyCam.enabled = false;
        env.Add<EnvironmentSettingsController>("before", Look(0.005f, new Color(0.8f, 0.85f, 0.9f), Color.white, 0.5f, 0f), "after", Look(0.03f, new Color(0.7f, 0.55f, 0.4f), new Color(1f, 0.8f, 0.6f), 2f, 30f),
            "sun", Builder.Go("Sun", env.transform).AddComponent<Light>(), "skyCamera", skyCam, "skybox", sky.transform,
            "natureWaving", new Material(Shader.Find("Nature/Waving")), "buildingWaving", new Material(Shader.Find("Buildings/Waving")), "terrains", new[] { GameObject.Find("Terrain").GetComponent<Terrain>() });

        // zones: the smoke at the village exit (without the veil Cicera turns back), the fog on the way up the mountain (with it she goes through)
        var exit = LivingZone("VillageExit", new Vector3(0, 0, -45));
        exit.Add<TriggerVillageExit>("smokeParticles", Builder.Go("Smoke", exit.transform).AddComponent<ParticleSystem>());
        var fog = LivingZone("MountainFog", new Vector3(40, 0, 45));
        fog.Add<TriggerEnterMountain>("smokeParticles", Builder.Go("Smoke", fog.transform).AddComponent<ParticleSystem>(), "AnimatorTriggerHandOnFace", Builder.Go("HandOnFaceTrigger", fog.transform));
        var lamp = Builder.Go("Lampiao", new Vector3(-20, 0, 45));
        lamp.Add<Rigidbody>("isKinematic", true);
        lamp.Add<SphereCollider>("radius", 3f);
        lamp.AddComponent<LightSource>();
        lamp.AddComponent<Light>();

        // the thorny cactus: brushing its spines (a trigger child) makes Cicera cry out (every 4-8 s at most)
        var cactus = Builder.Go("XiqueXique", new Vector3(-8, 0, -16));
        cactus.Add<ScenarioCollisionItem>("feedBackID", new[] { 51 }, "sfxGroupToPlay", "espinhos");
        Builder.Go("Spines", cactus.transform).Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 1, 0), "size", new Vector3(3, 2, 3));
        Player.AddComponent<ScenarioCollisionFeedback>();

        // props by area (GenealPropsManager) and the mountain's terrain collider by distance (TerrainCollidersManagement)
        var country = Builder.Go("Country");
        foreach (var (n, x, z) in new[] { ("VilaProps", 0, 0), ("SerraProps", 40, 40) })
        {
            var a = Builder.Go(n, new Vector3(x, 0, z), country.transform);
            for (int i = 0; i < 2; i++) Builder.Go("Cactus" + i, new Vector3(x + 3 + i, 0, z - 3), a.transform).AddComponent<MeshRenderer>();
        }
        Builder.Go("Props").Add<GenealPropsManager>("country", country.transform, "dist", 25, "player", Player.transform);
        var tiles = Builder.Go("TerrainTiles");
        var tile = Builder.Go("SerraTerrain", Vector3.zero, tiles.transform);
        tile.layer = Ground;
        var col = tile.AddComponent<TerrainCollider>();
        col.terrainData = new TerrainData { size = new Vector3(100, 20, 100) };
        var changeTerrainMaterial = tiles.Add<ChangeTerrainMaterial>("terrains", new[] { col }, "groundMaterial", new PhysicMaterial("Ground"), "zeroFrictionMaterial", new PhysicMaterial("ZeroFriction"));
        tiles.Add<TerrainCollidersManagement>("area", tiles.transform, "dist", 45, "player", Player.transform, "m_changeTerrainMaterial", changeTerrainMaterial);
    }

    // A spawn prefab: a copy of the scene's harvestable of that kind, at the origin (AreasManager puts it under a spot).
    static GameObject SpawnPrefab(string kind)
    {
        var g = UnityEngine.Object.Instantiate(GameObject.Find(kind));
        g.transform.position = Vector3.zero;
        return Builder.Prefab(g);
    }

    // A walking animal: its agent, legacy Animation, path spots (x, z pairs) and the clip names.
    static T Walking<T>(string name, Walker.MovementType type, params float[] xz) where T : Walker
    {
        var g = Builder.Go(name, new Vector3(xz[0], 0, xz[1]));
        var path = Enumerable.Range(0, xz.Length / 2).Select(i => Builder.Go(name + "Spot" + i, new Vector3(xz[2 * i], 0, xz[2 * i + 1])).transform).ToList();
        return g.Add<T>("movementType", type, "pathPositions", path, "myNavMeshAgent", g.Add<NavMeshAgent>("speed", 1.2f), "myAnim", g.AddComponent<Animation>(),
            "idleAnimation", "idle", "walkAnimation", "walk", "runAnimation", "run", "minimumTimeToMove", 1f, "maximumTimeTorMove", 3f);
    }

    static GameObject LivingZone(string name, Vector3 pos)
    {
        var g = Builder.Go(name, pos);
        g.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 1, 0), "size", new Vector3(6, 2, 6));
        return g;
    }

    // EnvironmentSettingsController's private Settings: fog, sun, sky and the wind on plants, buildings and grass.
    static object Look(float fog, Color fogColor, Color sun, float wind, float skyTurn)
    {
        var s = Activator.CreateInstance(typeof(EnvironmentSettingsController).GetNestedType("Settings", BindingFlags.NonPublic));
        return s.Set("fogDensity", fog, "fogColor", fogColor, "sunColor", sun, "skycameraBackgroundColor", fogColor, "skyboxRotation", new Vector3(0, skyTurn, 0), "skyboxScale", Vector3.one * 1000,
            "natureShakeTime", wind, "natureShakeWindSpeed", wind, "natureShakeBending", wind / 2, "buildingShakeTime", wind / 4, "buildingShakeWindSpeed", wind / 4, "buildingShakeBending", wind / 8,
            "grassWindSpeed", wind, "GrassWindSize", wind, "GrassWindBending", wind / 2);
    }
}
