// The developer tools in the game scene: F7 camera tool and F8 player tool (their fields edit the camera and the
// controls, Save writes the settings file), the F10 frame counter, the torch (key 3) and the material test (keys 1, 2).
// In the editor's play mode (Application.isEditor) also the cheat console, the log console (Scenes.LogConsole) and the coordinates.
// The console's m_saveSpot is the scene's SaveSpot (the shrine is built in Build, before every builder).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    static void BuildTools()
    {
        var c = Builder.Canvas("DevTools").transform;
        var tool = Builder.Ui("CameraTool", c, false);
        var cameraToolUI = tool.Add<CameraToolUI>("ToolTip", ToolTipBox(tool.transform), "CameraControl", MainCamera.GetComponent<CameraControlBradenor>(),
            "CameraSmooth", Builder.Image(tool.transform, "CameraSmooth").gameObject.AddComponent<Toggle>());
        foreach (var f in new[] { "SmoothMaxSpeed", "AngleToStartRotate", "BaseDistance", "TargetZThreshold", "TargetOffsetY", "GroundAndWallMinDist", "RayDist",
            "SQRTHOrbitSmoothRotating", "SQRTVOrbitSmoothRotating", "SQRTVApproximationSmooth", "VerticalVariationSpeed", "XSmooth", "YSmooth", "HorizontalSpeed", "VerticalSpeed" })
            cameraToolUI.Set(f, ToolField(tool.transform, f));
        Builder.Button(tool.transform, "SaveCamera", "Save", cameraToolUI.Save);
        var ptool = Builder.Ui("PlayerTool", c, false);
        var playerToolUI = ptool.Add<PlayerControlsToolUI>("ToolTip", ToolTipBox(ptool.transform));
        foreach (var f in new[] { "Ignite", "IgniteSpeed", "RotateTorwardSpeed", "Acceleration", "AccelerationSpeed", "DirectionLerpSpeed" }) playerToolUI.Set(f, ToolField(ptool.transform, f));
        Builder.Button(ptool.transform, "SavePlayer", "Save", playerToolUI.Save);
        c.gameObject.Add<CameraToolUIManager>("CameraToolUIContainer", tool);
        c.gameObject.Add<PlayerControlsToolUIManager>("PlayerControlsToolUIContainer", ptool);
        var fps = Builder.Text(c, "FPS");
        fps.enabled = false;
        c.gameObject.Add<FPSMSCounter>("fpsCounter", fps);

        // the torch in Cicera's hand (key 3), the rim colour test on two renderers (keys 1 and 2)
        var torch = Builder.Go("Torch", Player.transform.Find("Cicera")).Add<Torch>("lifetime", 60f);
        torch.particle = torch.gameObject.AddComponent<ParticleSystem>();
        Player.Add<TorchController>("torch", torch);
        var test = Builder.Go("MaterialTest", new Vector3(-4, 0, -4));
        test.Add<TesteMaterial>("renderers", Enumerable.Range(0, 2).Select(i =>
        {
            var r = Builder.Go("Renderer" + i, test.transform).AddComponent<MeshRenderer>();
            r.sharedMaterial = new Material(Shader.Find("Custom/Rim"));
            return (Renderer)r;
        }).ToList());

        if (!Application.isEditor) return;
        var god = Builder.Ui("GodConsole", c);
        var line = ToolField(god.transform, "CommandLine", false);
        var console = god.Add<GodConsole>("m_commandLine", line, "m_consoleOutput", Builder.Text(god.transform, "Output"), "m_saveSpot", Object.FindObjectOfType<SaveSpot>());
        line.onEndEdit.AddListener(console.ProcessComand);
        Scenes.LogConsole(c);
        Builder.Text(c, "Coordinates").gameObject.AddComponent<PlayerCoordinates>();
    }

    // A tool's tooltip (its Text as first child, hidden) and an input field with its hover tip.
    static GameObject ToolTipBox(Transform p) { var t = Builder.Ui("ToolTip", p, false); Builder.Text(t.transform, "Text"); return t; }
    static InputField ToolField(Transform p, string name, bool tip = true)
    {
        var img = Builder.Image(p, name);
        var f = img.gameObject.AddComponent<InputField>();
        f.targetGraphic = img;
        f.textComponent = Builder.Text(img.transform, "Text");
        if (tip) img.gameObject.Add<TooltipHoverable>("toolTip", name);
        return f;
    }
}
