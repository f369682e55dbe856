/*
 * Builds the MainMenu and City scenes in code and registers each with EngineHost under its name.
 * Make creates every object inactive; children take their requested state at once, while active
 * roots are queued in roots and only switched on by Activate at the end of each builder. Because
 * of that order, every component's fields are set through Add's setup callback before any Awake
 * runs. BuildCity reads job both for the player car's Driver part and for MissionManager.mission,
 * so job has to be set before the City scene is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;
using MalbersAnimations.Selector;

/// <summary>
/// The game's two scenes, built in code from the project's own components the way the engine would
/// load them. There is no art: every object is a plain GameObject.
/// </summary>
public static class Scenes
{
    /// <summary>The job that the city's MissionManager starts; the player's car carries its Driver part.</summary>
    public static Mission job = Mission.taxi;

    /// <summary>
    /// Roots waiting for Activate; each builder empties it, so one scene's objects never leak into
    /// the next.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", BuildMainMenu);
        // The name "City" must match the gameSceneName given to MainMenu below.
        EngineHost.RegisterScene("City", BuildCity);
    }

    /// <summary>A new object, inactive until its scene is built, as every field is set before Awake.</summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true, bool rect = false)
    {
        var go = new GameObject(name);
        // Deactivating first means components added later do not get Awake until the object, or
        // its root, is switched on.
        go.SetActive(false);
        if (rect)
            go.AddComponent<RectTransform>();
        go.transform.SetParent(parent ? parent.transform : null);
        go.transform.localPosition = new Vector3(x, 0, z);
        // A child takes its own state now, but stays inactive in the hierarchy until its root is
        // activated. A root asked to start inactive is never queued, so it stays off until game
        // code enables it, as the passenger and the suspect do.
        if (parent)
            go.SetActive(active);
        else if (active)
            roots.Add(go);
        return go;
    }

    static void Activate()
    {
        roots.ForEach(go => go.SetActive(true));
        roots.Clear();
    }

    static T Add<T>(GameObject go, System.Action<T> setUp = null) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // The setup runs inside this call, while the object is still inactive, so fields are in
        // place before Awake.
        setUp?.Invoke(component);
        return component;
    }

    static Text MakeText(string name, GameObject parent)
    {
        return Add<Text>(Make(name, parent));
    }

    static void BuildMainMenu()
    {
        Add<AdsManager>(Make("AdsManager"), ads =>
        {
            ads.market = Market.GooglePlay;
            ads.adcolonyAppId_GP = "app-gp";
            ads.adcolonyZone_GP = "zone-gp";
            ads.adcolonyZoneV4VC_GP = "zone-gp-reward";
            ads.adcolonyAppId_Amazon = "app-amazon";
            ads.adcolonyZone_Amazon = "zone-amazon";
            ads.adcolonyZoneV4VC_Amazon = "zone-amazon-reward";
            ads.unityadsDefaultZone = "video";
            ads.unityadsZoneV4VC = "rewardedVideo";
            ads.adsInMainMenu = ads.adsInGarage = ads.adsInLoading = true;
            ads.adsAtPause = ads.adsAtMissionEnd = ads.adsInGame = true;
            ads.delayBetweenAds = 5;
        });
        // Marks the two reward zone ids set above as rewarded, so showing an ad in either one
        // grants a reward.
        AdColony.Ads.rewardedZones.UnionWith(new[] { "zone-gp-reward", "zone-amazon-reward" });
        GameObject menu = Make("MainMenu");
        Add<MainMenu>(menu, m =>
        {
            m.btnNoAds = Make("BtnNoAds", menu);
            m.btnShop = Make("BtnShop", menu);
            // The rate button and the loading screen start hidden; the other buttons start shown.
            m.btnRate = Make("BtnRate", menu, active: false);
            m.btnLang = Make("BtnLang", menu);
            m.loading = Make("Loading", menu, active: false);
            m.gameSceneName = "City";
            m.vkLink = "https://vk.com/example.game";
            m.fbLink = "https://www.facebook.com/example.game";
            m.rateLink = "market://details?id=com.example.citydriving";
            m.moreLink = "market://search?q=pub:Example";
            m.moreLinkAm = "amzn://apps/android?s=Example";
        });
        Add<SelectorUI>(Make("Selector"));
        GameObject music = Make("Music");
        Add<MusicPlayer>(music, player =>
        {
            player.playerSource = Add<AudioSource>(music);
            player.music = new[] { new AudioClip { name = "Track1" }, new AudioClip { name = "Track2" } };
        });
        // Switches on all queued roots at once, after every object in the scene is wired.
        Activate();
    }

    static void BuildCity()
    {
        GameObject car = PlayerCar();
        // The player sits under the car's driver seat, so moving the car's root moves the player
        // with it.
        GameObject player = Make("Player", car.GetComponent<CarComponents>().sitPointDriver.gameObject);
        player.tag = "Player";
        // This collider is what MissionPoint triggers test with CompareTag("Player").
        Add<Collider>(player, c => c.radius = 1);
        GameObject carCamera = Make("CarCamera");
        // playerCar is how GameController and the point scripts find the player's car and its
        // Driver part.
        Add<RCC_Camera>(carCamera, c => c.playerCar = car.transform);
        Add<GameController>(Make("GameController"), g =>
        {
            g.player = player;
            g.carCamera = carCamera;
        });

        GameObject ai = Make("CreateAI");
        Add<CreateAI>(ai, c =>
        {
            // From the car's start at the origin, these lie 30, 35, 90 and 100 away. With
            // CreateAI's default 50 and 120, the first two count as near and the last two as far.
            c.spawnPoints = new[] { Make("Spawn", ai, 30, 0).transform, Make("Spawn", ai, 0, -35).transform, Make("Spawn", ai, 90, 0).transform, Make("Spawn", ai, 0, 100).transform };
            // The order matters: CreateAI indexes this array by cop type. Its pool matches cops by
            // prefab name plus "(Clone)", so the three names must differ.
            c.copPrefabs = new[] { CopPrefab("Cop"), CopPrefab("CopCar"), CopPrefab("CopSwat") };
        });
        GameObject offence = Make("Offence");
        Add<Offence>(offence, o =>
        {
            // All three stars start hidden; the wanted level is shown by how many are active.
            o.stars = new[] { Make("Star1", offence, active: false), Make("Star2", offence, active: false), Make("Star3", offence, active: false) };
            o.sirenFX = Add<AudioSource>(offence);
        });

        Missions();
        Traffic();
        GameObject coin = Make("Coin", null, 10, 5);
        Add<Collider>(coin, c =>
        {
            c.isTrigger = true;
            c.radius = 1;
        });
        Add<Coin>(coin, c => c.speedPingPong = 1);
        Add<MiniMap>(Make("MiniMap"), m =>
        {
            m.playerTransform = player.transform;
            m.playerIndicatorTransform = Make("PlayerIndicator").transform;
            m.miniMapCamera = Make("MiniMapCamera").transform;
        });
        Add<AdsPeriodically>(Make("AdsPeriodically"), a =>
        {
            a.loc = Location.InGame;
            a.timeToShowAds = 60;
        });
        Activate();
    }

    static GameObject PlayerCar()
    {
        GameObject car = Car("PlayerCar", 0, 0, 0);
        // Taxi and firefighter get no Driver part.
        if (job == Mission.ambulance)
            Add<DriverAmbulance>(car, d => d.blinks = Blinks(car));
        else if (job == Mission.police)
            Add<DriverPolice>(car, d => d.blinks = Blinks(car));
        else if (job == Mission.truck)
            Add<DriverTruck>(car, d => d.cargo = Make("Cargo", car, 0, -3));
        return car;
    }

    static GameObject[] Blinks(GameObject car)
    {
        var blinks = new GameObject[2];
        for (int i = 0; i < blinks.Length; i++)
        {
            // The two lights sit at x = -0.5 and x = 0.5 and start off until a point turns them
            // on.
            blinks[i] = Make("Blink" + i, car, i - 0.5f, 0, false);
            Add<MeshRenderer>(blinks[i]);
            GameObject lens = Make("Lens", blinks[i]);
            Add<AmbulanceBlink>(blinks[i], b =>
            {
                b.lensFX = lens;
                // The loop variable is safe to read here because Add runs the setup before the
                // loop moves on. This gives offsets 0 and 0.25.
                b.periodOffset = i * 0.25f;
            });
        }
        return blinks;
    }

    /// <summary>A car with its damage, colour and driver seat; a traffic car has a driver in it.</summary>
    static GameObject Car(string name, int index, float x, float z, bool withDriver = false)
    {
        GameObject car = Make(name, null, x, z);
        Add<Rigidbody>(car);
        Add<RCC_CarControllerV3>(car);
        GameObject seat = Make("SeatDriver", car, -0.5f, 0.5f);
        Add<CarComponents>(car, c =>
        {
            c.sitPointDriver = seat.transform;
            // GameController puts the player at this handle, two units to the left, when the car
            // is destroyed under him.
            c.handleTriggerDriver = Make("DoorHandleDriver", car, -2, 0).transform;
            if (withDriver)
            {
                // Only traffic cars get a driver, and it waits inactive under the seat.
                c.driver = Make("Driver", seat, active: false);
                Add<Animator>(c.driver);
                Add<Rigidbody>(c.driver);
            }
        });
        Add<CarDamage>(car, d =>
        {
            // Index 0 is used for the player car and 1 for traffic.
            d.index = index;
            d.carDamageSmokePrefab = EngineHost.Prefab(() => Add<EllipsoidParticleEmitter>(new GameObject("CarSmoke")).gameObject);
            d.carDamageFirePrefab = EngineHost.Prefab(() => Add<EllipsoidParticleEmitter>(new GameObject("CarFire")).gameObject);
            d.explodedCarPrefab = EngineHost.Prefab(() => Add<ClearByDistance>(new GameObject("ExplodedCar")).gameObject);
        });
        GameObject body = Make("Body", car);
        Add<CarColor>(car, c =>
        {
            c.body = Add<MeshRenderer>(body, r => r.sharedMaterial = new Material("CarPaint"));
            c.parts = new Renderer[] { Add<MeshRenderer>(Make("Doors", car)) };
            c.colors = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.9f, 0.9f, 0.9f) };
        });
        GameObject vehicleCollider = Make("VehicleCollider", car);
        // A separate tagged child carries the car's body collider.
        vehicleCollider.tag = "VehicleCollider";
        Add<Collider>(vehicleCollider, c => c.radius = 2);
        return car;
    }

    static GameObject CopPrefab(string name)
    {
        return EngineHost.Prefab(() =>
        {
            // The name given here becomes the prefab's name, which CreateAI's pool lookup depends
            // on.
            var cop = new GameObject(name);
            Add<Cop>(cop);
            Add<CharacterHealth>(cop);
            Add<Collider>(cop);
            return cop;
        });
    }

    /// <summary>A person of the city; a job's passenger or suspect waits inactive until its job.</summary>
    static GameObject Citizen(string name, float x, float z, bool active)
    {
        GameObject citizen = Make(name, null, x, z, active);
        Add<AICharacterControl>(citizen);
        Add<AiHuman>(citizen);
        Add<UnityEngine.AI.NavMeshAgent>(citizen);
        Add<CharacterHealth>(citizen);
        Add<Collider>(citizen);
        Add<CitizenCustomizerType>(citizen, c => c.people = new[] { Make("Man", citizen), Make("Woman", citizen) });
        return citizen;
    }

    static void Traffic()
    {
        Car("TrafficCar", 1, 20, 10, true).AddComponent<AIVehicle>();
        GameObject pedestrian = Citizen("Pedestrian", 10, -10, true);
        // Two material slots are left empty for the material customizer to fill.
        Add<SkinnedMeshRenderer>(pedestrian, r => r.materials = new Material[2]);
        Add<CitizenCustomizerMaterial>(pedestrian, c => c.mats = new[] { new Material("Jeans"), new Material("Suit") });
    }

    static GameObject StopPoint(string name, GameObject parent, float x, float z)
    {
        // A point starts hidden until a job shows it. MissionPoint hides its MeshRenderer once the
        // point is reached, and the radius 4 trigger is where the player must stay.
        GameObject point = Make(name, parent, x, z, false);
        Add<MeshRenderer>(point);
        Add<Collider>(point, c =>
        {
            c.isTrigger = true;
            c.radius = 4;
        });
        return point;
    }

    static void Missions()
    {
        GameObject canvas = Make("Canvas");
        GameObject points = Make("Points");
        GameObject missions = Make("Missions");
        Add<MissionManager>(missions, m =>
        {
            m.mission = job;
            m.startWorkingBtn = Make("StartWorking", canvas);
            // Both panels start inactive; whichever one becomes active tells the outcome.
            m.missionFailedGui = Make("MissionFailed", canvas, active: false);
            m.missionCompletedGui = Make("MissionCompleted", canvas, active: false);
            m.rewardText = MakeText("RewardText", m.missionCompletedGui);
            m.moneyText = MakeText("MoneyText", canvas);
            // MissionPoint shows bar.parent and scales the bar's x by progress. Percent is placed
            // under that same panel, so it shows and hides with the bar.
            m.bar = (RectTransform)Make("Bar", Make("BarPanel", canvas, active: false), rect: true).transform;
            m.percent = MakeText("Percent", m.bar.parent.gameObject);
            // The countdown panel starts hidden; PointTaxi activates countdownBar's parent on
            // pickup.
            GameObject countdown = Make("Countdown", Make("CountdownPanel", canvas, active: false), rect: true);
            Add<CountdownTimer>(countdown);
            m.countdownBar = (RectTransform)countdown.transform;
        });
        PointsList list = Add<PointsList>(points, p =>
        {
            p.stopPoints = new List<GameObject> { StopPoint("StopPoint0", points, 40, 0), StopPoint("StopPoint1", points, 0, 40), StopPoint("StopPoint2", points, -40, -40) };
            // Each prop point sits 3 units along x from its stop point at the same index, so the
            // stop at (40, 0) pairs with (43, 0). Points is at the origin, so world and local
            // positions agree here.
            p.propPoints = p.stopPoints.ConvertAll(s => Make("PropPoint", points, s.transform.position.x + 3, s.transform.position.z).transform);
        });
        // One passenger object is shared by both taxi units and the ambulance unit.
        GameObject passenger = Citizen("Passenger", 0, 0, false);
        Add<MissionTaxi>(missions, t =>
        {
            t.pointsList = list;
            // With neededTime 2, the bar reaches 50% after one second inside the point and
            // completes at two.
            t.neededTime = 2;
            t.mission = new[] { new MissionTaxiUnit { passenger = passenger, rewardAmount = 100 }, new MissionTaxiUnit { passenger = passenger, rewardAmount = 150 } };
        });
        Add<MissionAmbulance>(missions, a =>
        {
            a.pointsList = list;
            a.neededTime = 2;
            a.mission = new[] { new MissionAmbulanceUnit { passenger = passenger, rewardAmount = 120 } };
        });
        GameObject station = StopPoint("PoliceStation", points, -30, 20);
        // The station is the police job's start point, where the suspect is taken in.
        Add<PointPolice>(station, p => p.isStartPoint = true);
        Add<MissionPolice>(missions, p =>
        {
            p.pointsList = list;
            p.neededTime = 2;
            p.mission = new[] { new MissionPoliceUnit { startPoint = station, passenger = Citizen("Suspect", 0, 0, false), rewardAmount = 200 } };
        });
        Add<MissionTruck>(missions, t =>
        {
            t.pointsList = list;
            t.neededTime = 2;
            // The truck unit has no passenger; its cargo hangs from the truck itself.
            t.mission = new[] { new MissionTruckUnit { rewardAmount = 80 } };
        });
        // The firefighter job is added with none of its fields set.
        Add<MissionFirefighter>(missions);
    }
}
