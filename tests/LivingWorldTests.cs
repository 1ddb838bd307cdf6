// The living world through the host: harvestables from the spawn data in their areas, kept by the save; the animals and
// the wanderer moving, stopping to talk; the zones before and after the veil; light at night; objects by area; respawn rules.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LivingWorldTests : GameTest
{
    static Transform T(string name) => GameObject.Find(name).transform;
    static float Distance(string a, string b) => Vector3.Distance(T(a).position, T(b).position);
    static string Spots() => string.Join(",", new[] { "Milho_0_0", "Milho_0_1", "PeFeijao_0_0", "Jerimum_1_0", "PeVagem_1_0" }.Select(n => T(n).parent.name));

    [Fact]
    public void SpawnedPlantsAnimalsAndTheWandererWhoStopsToTalk()
    {
        var spots = Spots();
        Assert.Matches(@"^Area0_Spot(\d),Area0_Spot(?!\1)(\d),Area0_Spot(?!\1|\2)\d,Area1_Spot(\d),Area1_Spot(?!\3)\d$", spots);
        float wx = T("Andarilho").position.x;
        Host.Run("goto Galinha\nwait 2");
        Assert.True(Distance("Galinha", "Player") > 4f);
        Assert.NotEqual(wx, T("Andarilho").position.x);
        Assert.True(Find<NavMeshAgent>("Cabra").hasPath);
        // chased from the west on her way east, the hen turns to the farthest other spot, not back past Cicera
        PlayerControls.instance.transform.position = new Vector3(-14, 0, -30.5f);
        var hen = Find<Chicken>("Galinha").Set("_currentPosition", 1, "_fleeingCounter", 1f);
        hen.transform.position = new Vector3(-12, 0, -30);
        Host.Run("wait 1");
        Assert.True(Distance("Galinha", "Player") > 3f);
        var o = Host.Run("goto Andarilho\nwait 0.5\nscreen\nkey E\nwait 1\nscreen");
        Assert.Contains("InteractName/Plate/Name: Wanderer", o);
        Assert.Contains("DialogueBox/Text: Good day, miss. The road to the hills is long.", o);
        wx = T("Andarilho").position.x;
        Host.Run("key E\nwait 1\nkey E\nwait 1");
        Assert.Equal(wx, T("Andarilho").position.x);
        var lizard = Find<NavMeshAgent>("Calango");
        var to = lizard.destination;
        Host.Run("goto Calango\nwait 1");
        Assert.NotEqual(wx, T("Andarilho").position.x);
        Assert.NotEqual(to, lizard.destination);
        Host.Run(SaveAndLoad);
        Assert.Equal(spots, Spots());
    }

    // The cactus's spines hurt; the smoke at the exit turns Cicera back until she has the veil; the mountain fog lets her through only with it
    // (slowed, hand on her face, then it is gone); a loaded game with the veil has the dusty look.
    [Fact]
    public void ZonesAndTheLookFollowTheVeil()
    {
        var pc = PlayerControls.instance;
        var o = Host.Run("goto XiqueXique\nwait 0.5\nscreen");
        Assert.Contains("ThoughtBox/Text: Ouch! Thorns!", o);
        Assert.Contains("espinhos", o);
        o = Host.Run("goto MountainFog\nwait 1\ngoto VillageExit\nwait 1.5\nscreen\nkey E\nwait 1");
        Assert.Equal(3.1f, pc.maximumRunSpeed);
        Assert.Contains("DialogueBox/Text: I shouldn't go far without the veil.", o);
        Assert.NotEqual(0.03f, RenderSettings.fogDensity, 3);
        GameEvents.EnableVeil(); // as the end of the cutscene in Tiao's house; kept by the next save
        o = Host.Run("key Escape\nwait 1\nclick Save\nkey Escape\nwait 1\ngoto Galinha\ngoto VillageExit\nwait 0.5\nscreen\ngoto MountainFog\nwait 1");
        Assert.Contains("state: Playing", o);
        Assert.Equal(1f, pc.maximumRunSpeed);
        Assert.True(pc.GetComponent<Animator>().GetBool("HandOnFace"));
        Host.Run("wait 10");
        Assert.Equal(3.1f, pc.maximumRunSpeed);
        Assert.Null(GameObject.Find("MountainFog"));
        Host.Run(SaveAndLoad);
        Assert.Equal(0.03f, RenderSettings.fogDensity, 3);
    }

    // At night Cicera loses more away from light; near the lamp or holding the torch (key 3) she doesn't.
    [Fact]
    public void LampAndTorchKeepTheNightAway()
    {
        Clock.instance.dateTime = DateTime.MinValue.AddHours(20);
        var pd = PlayerData.instance;
        float Loss(string cmds) { float h = pd.hunger; Host.Run(cmds + "\nwait 1"); return h - pd.hunger; }
        Assert.True(Loss("wait 0") > 0.3f);
        Assert.True(Loss("goto Lampiao") < 0.1f);
        Assert.True(Loss("goto Galinha") > 0.3f);
        Host.Run("key 3");
        Assert.True(Loss("wait 0") < 0.1f);
    }

    // Near the mountain its props and terrain collider (with grip) are on, the village's props off; back home the reverse.
    [Fact]
    public void PropsAndTerrainCollidersFollowThePlayersArea()
    {
        var country = T("Country");
        var tile = T("SerraTerrain").GetComponent<TerrainCollider>();
        Host.Run("wait 1.5");
        Assert.True(country.Find("VilaProps").gameObject.activeSelf);
        Assert.False(country.Find("SerraProps").gameObject.activeSelf);
        Assert.False(tile.enabled);
        Assert.Equal("ZeroFriction", tile.material.name);
        Host.Run("goto MountainFog\nwait 1.5");
        Assert.False(country.Find("VilaProps").gameObject.activeSelf);
        Assert.True(country.Find("SerraProps").gameObject.activeSelf);
        Assert.True(tile.enabled);
        Assert.Equal("Ground", tile.material.name);
    }

    // A taken plant comes back only after its area's time, with Cicera 20 m away and the plant out of the camera's sight.
    [Fact]
    public void RespawnWaitsForTimeDistanceAndSight()
    {
        var milho = T("Milho_0_0").GetComponent<CollectableITEM>();
        milho.Consume();
        Host.Run("goto Milho_0_0\nwait 121");
        Assert.True(milho.consumed);
        PlayerControls.instance.transform.position = milho.transform.position + new Vector3(0, 0, -25);
        var cam = Camera.main.transform;
        cam.GetComponent<CameraControlBradenor>().enabled = false; // the player turns the camera: at the plant, then away
        cam.SetPositionAndRotation(milho.transform.position + new Vector3(0, 2, -28), Quaternion.identity);
        Host.Run("wait 2");
        Assert.True(milho.consumed);
        cam.rotation = Quaternion.Euler(0, 180, 0);
        Host.Run("wait 0.1");
        Assert.False(milho.consumed);
    }
}
