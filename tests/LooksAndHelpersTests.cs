/*
 * Checks the visual scripts and scene helpers one by one. It covers the ambulance blink pattern
 * frame by frame, the random music, car paint and citizen looks, the coin's bobbing and the
 * minimap following the player. It then has BasicFunctions walk a hierarchy built in the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LooksAndHelpersTests : GameTest
{
    [Fact]
    public void BlinkFlashesDuringTheFirstPeriodThenStaysDark()
    {
        var blink = new GameObject("Blink");
        MeshRenderer light = blink.AddComponent<MeshRenderer>();
        AmbulanceBlink pattern = blink.AddComponent<AmbulanceBlink>();
        pattern.lensFX = new GameObject("Lens");
        // The frames end at 0.02, 0.07, 0.12, 0.14, 0.64 and 1.14 s, and at each one the lens must
        // match the renderer.
        bool[] seen = new[] { 0.02f, 0.05f, 0.05f, 0.02f, 0.5f, 0.5f }.Select(time =>
        {
            EngineHost.Frame(time);
            Assert.Equal(light.enabled, pattern.lensFX.activeSelf);
            return light.enabled;
        }).ToArray();
        // On at 0.02 and 0.14 s, off at 0.07 and 0.12 s, and dark from 0.64 s on.
        Assert.Equal(new[] { true, false, false, true, false, false }, seen);
    }

    [Fact]
    public void TheCityLooksAreRandomAndTheMiniMapFollowsThePlayer()
    {
        EngineHost.Launch("MainMenu");
        EngineHost.Frame(0.02f);
        MusicPlayer music = Object.FindObjectOfType<MusicPlayer>();
        Assert.Contains(music.playerSource.clip, music.music);
        Assert.True(music.playerSource.isPlaying);

        EngineHost.Launch("City");
        CarColor paint = GameObject.Find("TrafficCar").GetComponent<CarColor>();
        // The body and the first part share one material, so a single mask color paints both.
        Assert.Same(paint.body.material, paint.parts[0].material);
        Assert.Contains(paint.body.material.GetColor(Shader.PropertyToID("_MaskColor")), paint.colors);
        GameObject pedestrian = GameObject.Find("Pedestrian");
        // Exactly one of the citizen's people models is shown, and every material worn comes from
        // the customizer's list.
        Assert.Single(pedestrian.GetComponent<CitizenCustomizerType>().people, person => person.activeSelf);
        Assert.All(pedestrian.GetComponent<SkinnedMeshRenderer>().materials,
            material => Assert.Contains(material, pedestrian.GetComponent<CitizenCustomizerMaterial>().mats));

        Transform coin = GameObject.Find("Coin").transform;
        EngineHost.Run(0.25f, 0.125f);
        // After a quarter second the coin is at height 0.1, to three decimals.
        Assert.Equal(0.1f, coin.position.y, 3);

        PlayerCar().position = new Vector3(12, 0, -7);
        PlayerCar().rotation = Quaternion.Euler(0, 30, 0);
        EngineHost.Frame(0.02f);
        MiniMap map = Object.FindObjectOfType<MiniMap>();
        Vector3 player = GameController.Instance.player.transform.position;
        // The indicator and the camera take the player's x and z at heights 300 and 600 and turn
        // with the car's 30° yaw; the camera is pitched 90° to look straight down.
        Assert.Equal(new Vector3(player.x, 300, player.z), map.playerIndicatorTransform.position);
        Assert.Equal(new Vector3(player.x, 600, player.z), map.miniMapCamera.position);
        Assert.Equal(30, map.playerIndicatorTransform.eulerAngles.y, 2);
        Assert.Equal(30, map.miniMapCamera.eulerAngles.y, 2);
        Assert.Equal(90, map.miniMapCamera.eulerAngles.x, 2);
    }

    [Fact]
    public void HelpersWalkAHierarchy()
    {
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var grandchild = new GameObject("Grandchild") { tag = "VehicleCollider" };
        child.transform.parent = root.transform;
        grandchild.transform.parent = child.transform;
        Rigidbody[] bodies = { root.AddComponent<Rigidbody>(), grandchild.AddComponent<Rigidbody>() };
        // Both calls reach the root as well as the grandchild two levels down.
        BasicFunctions.DesactivateChildsRigidBody(root.transform);
        Assert.All(bodies, body => Assert.True(body.isKinematic));
        BasicFunctions.ActivateChildsRigidBody(root.transform);
        Assert.All(bodies, body => Assert.False(body.isKinematic));

        Assert.Same(grandchild.transform, BasicFunctions.GetTransformInChildsByTag(root.transform, "VehicleCollider"));
        Assert.Null(BasicFunctions.GetTransformInChildsByTag(root.transform, "Player"));
        // An object that already has the name is returned as it is; a missing one is created under
        // that name.
        Assert.Same(child, BasicFunctions.CreateContainerIfNotExists("Child"));
        Assert.Equal("Container", BasicFunctions.CreateContainerIfNotExists("Container").name);
    }
}
