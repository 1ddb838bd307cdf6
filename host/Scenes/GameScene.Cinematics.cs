// Cinematics in the game scene: the cinematic points the dialogues' camera shots use
// (0 a camera spot, 1 Firmina's head), the zone that plays the panorama cinematic, the scenery zones (heat remark,
// slow sand, Cicera's alternate animations, her dust), the clouds that stop turning during the Cinemachine shot.
// The final fog (TriggerFogFinal, "NevoaFinal") is with the banners in GameScene.WorldObjects.cs.
using UnityEngine;
using UnityStandardAssets.Utility;

public static partial class GameScene
{
    static void BuildCinematics()
    {
        Builder.Go("CinematicPoint0", new Vector3(-4, 1.6f, 3)).Add<CinematicPoint>("index", 0);
        Builder.Go("CinematicPoint1", new Vector3(-6, 1.5f, 6)).Add<CinematicPoint>("index", 1);

        Zone("PanoramaTrigger", new Vector3(10, 0, -10), false, size: 0.6f).Add<TriggerPlayerAnimation>("cinematicId", "panorama", "triggerAnimation", false);
        Zone("HotZone", new Vector3(20, 0, -20)).Add<SayFeedbackTrigger>("feedbackId", 52);
        Zone("SandZone", new Vector3(20, 0, -30)).Add<PlayerSpeedChanger>("maximumRunSpeed", 2f, "tiredRunSpeed", 1f);
        Zone("RockyZone", new Vector3(30, 0, -20)).Add<AnimatorChanger>("booleanName", "changeAnim", "booleanEnterValue", true);
        Zone("DustZone", new Vector3(30, 0, -30), sphere: true).Add<ParticleActivator>("state", true);
        Zone("ClearZone", new Vector3(40, 0, -30), sphere: true).Add<ParticleActivator>("state", false);
        Player.Add<InteractiveParticle>("particle", new System.Collections.Generic.List<ParticleSystem> { Builder.Go("Dust", Player.transform).AddComponent<ParticleSystem>() });

        var sky = Builder.Go("Clouds").Add<AutoMoveAndRotate>();
        GameObject.Find("Cinemachine").transform.Find("TiaoHouseTimeline").gameObject.Add<SkyRotationDisabler>("autoMoveAndRotate", sky);
    }

    // A trigger box or sphere; the scenery zones carry the kinematic Rigidbody their classes require. The viewpoint
    // is 0.6 m wide: Cicera's interaction box (ahead of her) steps on it before her body does, so it fires once.
    static GameObject Zone(string name, Vector3 pos, bool body = true, bool sphere = false, float size = 4)
    {
        var g = Builder.Go(name, pos);
        if (sphere) g.Add<SphereCollider>("isTrigger", true, "center", new Vector3(0, 1, 0), "radius", size / 2);
        else g.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 1, 0), "size", new Vector3(size, 2, size));
        if (body) g.Add<Rigidbody>("isKinematic", true);
        return g;
    }
}
