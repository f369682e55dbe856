/*
 * Plays the City scene through the engine host. Each test loads it, narrows CreateAI to one spawn
 * point so that cops and recycled cars appear at a known place, then moves the player's car,
 * zeroes health or calls Offence directly. It then checks the wanted stars, the spawned cops, the
 * CreateAI pools and the cars' effects. Distance is the lever for range: 30 units on x counts as
 * in reach of the car at the origin, while a point 500 away or a car moved to -500 or -200 counts
 * as out of it.
 */
using CoverShooter;
using UnityEngine;
using Xunit;

public class CityTests : GameTest
{
    /// <summary>
    /// Set by LoadCity; every spawn point and pool check below goes through it.
    /// </summary>
    CreateAI ai;

    /// <summary>The city a second after it loaded: the cars' health is on their colliders.</summary>
    void LoadCity()
    {
        EngineHost.Launch("City");
        EngineHost.Run(1.1f);
        ai = CreateAI.CREATE_AI;
    }

    /// <summary>Leaves CreateAI one spawn point, at x on the city's x axis.</summary>
    void OnlySpawnPointAt(float x)
    {
        var point = new GameObject("Spawn");
        point.transform.position = new Vector3(x, 0, 0);
        // Replacing the whole array drops every spawn point the scene placed, so any cop or pooled
        // car handed out must stand at (x, 0, 0).
        ai.spawnPoints = new[] { point.transform };
    }

    static CharacterHealth CarHealth(string car)
    {
        // The health sits on the child tagged VehicleCollider and not on the car's root, so damage
        // in these tests is set there.
        return BasicFunctions.GetTransformInChildsByTag(GameObject.Find(car).transform, "VehicleCollider").GetComponent<CharacterHealth>();
    }

    [Fact]
    public void CoinPickedUpAddsToTheSavedCoinsOnlyWithTheSelectorsSave()
    {
        CreateSave();
        LoadCity();
        GameObject coin = GameObject.Find("Coin");
        // One 0.02 s frame with the car on the coin is enough for the pickup; the coin is then
        // destroyed, which Object's bool conversion reports as false.
        PlayerCar().position = coin.transform.position;
        EngineHost.Frame(0.02f);
        Assert.False(coin);
        int coins = SavedCoins();
        // A coin's value is drawn from 10, 20 or 30, so any of them is accepted and the label is
        // then checked against the saved amount.
        Assert.Contains(coins, new[] { 10, 20, 30 });
        Assert.Equal("Coins: " + coins, Object.FindObjectOfType<MissionManager>().moneyText.text);

        // Without the selector's save, the same pickup writes no save of its own and leaves the
        // label null.
        PlayerPrefs.DeleteAll();
        LoadCity();
        PlayerCar().position = GameObject.Find("Coin").transform.position;
        EngineHost.Frame(0.02f);
        Assert.False(PlayerPrefs.HasKey(SaveKey));
        Assert.Null(Object.FindObjectOfType<MissionManager>().moneyText.text);
    }

    [Fact]
    public void OffencesRaiseTheWantedLevelAndEachStepSpawnsACopNear()
    {
        LoadCity();
        OnlySpawnPointAt(30);
        Offence offence = Offence.Instance;
        // A dead pedestrian on its own lights no star; only the Offence calls below do.
        GameObject.Find("Pedestrian").GetComponent<CharacterHealth>().Health = 0;
        Assert.Equal(0, Stars());
        Assert.Null(Object.FindObjectOfType<Cop>());

        // Each step of the wanted level spawns a cop at the only spawn point, here (30, 0, 0), and
        // the first step starts the siren.
        offence.CarsExploded();
        Assert.Equal(1, Stars());
        Assert.True(offence.sirenFX.isPlaying);
        Cop cop = Object.FindObjectOfType<Cop>();
        Assert.Equal(new Vector3(30, 0, 0), cop.transform.position);

        // OnDead is called by hand after the health is zeroed; the dead cop is worth a second
        // star, and the cop car that came with it a third, which brings the SWAT unit.
        cop.GetComponent<CharacterHealth>().Health = 0;
        cop.OnDead();
        Assert.Equal(2, Stars());
        GameObject.Find("CopCar(Clone)").GetComponent<CharacterHealth>().Health = 0;
        Assert.Equal(3, Stars());
        Assert.True(GameObject.Find("CopSwat(Clone)"));
    }

    [Fact]
    public void AStepWithNoSpawnPointInReachIsTakenBack()
    {
        LoadCity();
        // 500 units out is beyond reach, so the step is raised and at once taken back: no star
        // stays lit, the siren stops and no cop exists.
        OnlySpawnPointAt(500);
        Offence.Instance.CopsKilled();
        Assert.Equal(0, Stars());
        Assert.False(Offence.Instance.sirenFX.isPlaying);
        Assert.Null(Object.FindObjectOfType<Cop>());
    }

    [Fact]
    public void CopsLeavingRangeLowerTheLevelAndOnlyLivingOnesArePooled()
    {
        LoadCity();
        OnlySpawnPointAt(30);
        // Two steps bring a Cop and a CopCar, and killing the car adds the third star.
        Offence.Instance.CopsKilled();
        Offence.Instance.CopsKilled();
        GameObject living = GameObject.Find("Cop(Clone)"), killed = GameObject.Find("CopCar(Clone)");
        killed.GetComponent<CharacterHealth>().Health = 0;
        Assert.Equal(3, Stars());

        // Going 500 units away for over a second drops every star, deactivates the living cop into
        // availableCopsList and destroys the killed car instead of pooling it; the pool then holds
        // two entries.
        PlayerCar().position = new Vector3(-500, 0, 0);
        EngineHost.Run(1.1f);
        Assert.Equal(0, Stars());
        Assert.False(living.activeSelf);
        Assert.Contains(living, ai.availableCopsList);
        Assert.Equal(2, ai.availableCopsList.Count);
        Assert.False(killed);

        PlayerCar().position = Vector3.zero;
        // The next step takes the pooled cop back out instead of spawning a new one.
        Offence.Instance.CopsKilled();
        Assert.True(living.activeSelf);
        Assert.DoesNotContain(living, ai.availableCopsList);
    }

    [Fact]
    public void DamagedCarSmokesBurnsAndExplodesBackIntoThePool()
    {
        LoadCity();
        OnlySpawnPointAt(30);
        // One star first, so the check at the end shows that the explosion adds none of its own.
        Offence.Instance.PedastrianKilled();
        GameObject car = GameObject.Find("TrafficCar");
        CharacterHealth health = CarHealth("TrafficCar");
        EllipsoidParticleEmitter smoke = GameObject.Find("CarSmoke_1").GetComponent<EllipsoidParticleEmitter>();
        EllipsoidParticleEmitter fire = GameObject.Find("CarFire_1").GetComponent<EllipsoidParticleEmitter>();
        // At 400 health the car smokes without fire; at 240 it burns, is still active after 9.9 s
        // and has exploded by 10.2 s, going into availableVehicleList and leaving an ExplodedCar
        // where it stood.
        health.Health = 400;
        EngineHost.Frame(0.02f);
        Assert.True(smoke.emit);
        Assert.False(fire.emit);
        health.Health = 240;
        EngineHost.Run(9.9f);
        Assert.False(smoke.emit);
        Assert.True(fire.emit && car.activeSelf);

        EngineHost.Run(0.3f);
        Assert.False(car.activeSelf);
        Assert.Contains(car, ai.availableVehicleList);
        Assert.Equal(car.transform.position, GameObject.Find("ExplodedCar(Clone)").transform.position);
        Assert.Equal(1, Stars());
    }

    [Fact]
    public void ThePlayerIsForcedOutOfACarDestroyedUnderHim()
    {
        LoadCity();
        GameObject car = GameObject.Find("PlayerCar");
        Transform door = car.GetComponent<CarComponents>().handleTriggerDriver;
        // Read before the damage, to compare with where the player is set down once the car is
        // gone.
        Vector3 doorPosition = door.position;
        CarHealth("PlayerCar").Health = 0;
        // Within 0.2 s the car is off, the player stands unparented at the driver's door, the car
        // controller is disabled and the car camera is off.
        EngineHost.Run(0.2f);
        Transform player = GameController.Instance.player.transform;
        Assert.False(car.activeSelf);
        Assert.True(player.gameObject.activeSelf);
        Assert.Null(player.parent);
        Assert.Equal(doorPosition, player.position);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.False(GameController.Instance.carCamera.activeSelf);
    }

    [Fact]
    public void TrafficPastItsRangeIsPooledAndHandedOutAgainFar()
    {
        LoadCity();
        GameObject car = GameObject.Find("TrafficCar"), person = GameObject.Find("Pedestrian");
        // 200 units behind the origin is past the range of both the traffic car and the
        // pedestrian, so a second later each is in its pool, as its only entry.
        PlayerCar().position = new Vector3(0, 0, -200);
        EngineHost.Run(1.1f);
        Assert.False(car.activeSelf || person.activeSelf);
        Assert.Equal(new[] { car }, ai.availableVehicleList);
        Assert.Equal(new[] { person }, ai.availableHumanList);

        PlayerCar().position = Vector3.zero;
        // Back at the origin, with the spawn point 90 units out, the pooled car is handed out
        // there and the vehicle pool empties. A ClearByDistance object one unit beyond the spawn
        // point is destroyed within the same second.
        OnlySpawnPointAt(90);
        var wreck = new GameObject("Wreck");
        wreck.AddComponent<ClearByDistance>();
        wreck.transform.position = new Vector3(91, 0, 0);
        EngineHost.Run(1.1f);
        Assert.True(car.activeSelf && person.activeSelf);
        Assert.Equal(new Vector3(90, 0, 0), car.transform.position);
        Assert.Empty(ai.availableVehicleList);
        Assert.False(wreck);
    }

    [Fact]
    public void TheDriverIsSeatedThenDroppedAsARagdollAndResetLater()
    {
        // No run yet, so the driver is taken from the car before any frame has passed.
        EngineHost.Launch("City");
        CarComponents car = GameObject.Find("TrafficCar").GetComponent<CarComponents>();
        GameObject driver = car.driver;
        EngineHost.Run(1.1f);
        // After a second the driver sits in the car, kinematic while it drives.
        Assert.True(driver.activeSelf && car.driving);
        Assert.True(driver.GetComponent<Rigidbody>().isKinematic);

        // Ending the drive drops the driver at the door on the next frame as a ragdoll:
        // unparented, Animator off, physics on.
        car.driving = false;
        EngineHost.Frame(0.02f);
        Assert.Null(driver.transform.parent);
        Assert.Equal(car.handleTriggerDriver.position, driver.transform.position);
        Assert.False(driver.GetComponent<Animator>().enabled || driver.GetComponent<Rigidbody>().isKinematic);

        // Within 10 s the driver is parented back to the seat and hidden, and the car, Animator
        // and kinematic body are restored.
        EngineHost.Run(10);
        Assert.Same(car.sitPointDriver, driver.transform.parent);
        Assert.False(driver.activeSelf);
        Assert.True(car.driving && driver.GetComponent<Animator>().enabled && driver.GetComponent<Rigidbody>().isKinematic);
    }
}
