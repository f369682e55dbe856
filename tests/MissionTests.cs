/*
 * Plays each job of MissionManager end to end in the city. StartJob loads the scene with the
 * selector's save and presses StartWorking, and DriveTo parks the player's car on a mission point
 * long enough for it to count. The asserts follow which points and props show, what each job pays
 * into the save and into its own counter in PlayerPrefs, and how the points are freed after a
 * success or a failure.
 */
using System.Collections.Generic;
using CnControls;
using CoverShooter;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    MissionManager manager;

    /// <summary>The city with the selector's save, and the StartWorking button pressed.</summary>
    MissionManager StartJob(Mission job)
    {
        // Scenes.job picks the job the launched city hosts, so it is set before Launch.
        Scenes.job = job;
        CreateSave();
        EngineHost.Launch("City");
        EngineHost.Run(1.1f);
        manager = Object.FindObjectOfType<MissionManager>();
        PressStartWorking();
        return manager;
    }

    static void PressStartWorking()
    {
        // The press is handled on a frame, so the helper runs one.
        CnInputManager.Press("StartWorking");
        EngineHost.Frame(0.02f);
    }

    /// <summary>Drives the player's car into the point and waits there for the job's 2 s.</summary>
    static void DriveTo(GameObject point)
    {
        PlayerCar().position = point.transform.position;
        // 2.1 s covers the 2 s a point needs.
        EngineHost.Run(2.1f);
    }

    static Transform PropPoint(PointsList list, GameObject stopPoint)
    {
        // propPoints pairs with stopPoints by index, so a stop point's prop sits at the same index
        // in the other list.
        return list.propPoints[list.stopPoints.IndexOf(stopPoint)];
    }

    static void AssertFreed(PointsList list)
    {
        // A freed point is hidden, has no MissionPoint left on it and has its renderer back on for
        // the next job.
        foreach (GameObject point in list.stopPoints)
        {
            Assert.False(point.activeSelf);
            Assert.Null(point.GetComponent<MissionPoint>());
            Assert.True(point.GetComponent<MeshRenderer>().enabled);
        }
    }

    [Fact]
    public void TaxiPassengerIsPickedUpAndPaysAtTheFinish()
    {
        MissionTaxi taxi = StartJob(Mission.taxi).GetComponent<MissionTaxi>();
        MissionTaxiUnit unit = taxi.currentMission;
        GameObject start = unit.startPoint, finish = unit.finishPoint;
        // Before pickup the start and the waiting passenger show, while the finish stays hidden.
        Assert.True(start.activeSelf && unit.passenger.activeSelf);
        Assert.False(finish.activeSelf);

        DriveTo(start);
        // Pickup hides the passenger, shows the finish and starts the countdown.
        Assert.False(unit.passenger.activeSelf);
        Assert.True(finish.activeSelf);
        Assert.True(manager.countdownBar.parent.gameObject.activeSelf);
        DriveTo(finish);
        // The taxi pays 100 coins into the save, raises the Taxi count to 1 and sets the passenger
        // down at the prop paired with the finish.
        Assert.Equal("Earned 100 coins", manager.rewardText.text);
        Assert.Equal("Coins: 100", manager.moneyText.text);
        Assert.Equal(100, SavedCoins());
        Assert.Equal(1, PlayerPrefs.GetInt("Taxi"));
        Assert.True(unit.passenger.activeSelf);
        Assert.Equal(PropPoint(taxi.pointsList, finish).position, unit.passenger.transform.position);
        Assert.False(manager.countdownBar.parent.gameObject.activeSelf);
        AssertFreed(taxi.pointsList);
    }

    [Fact]
    public void PointCountsOnlyWhileThePlayerStaysInside()
    {
        MissionTaxi taxi = StartJob(Mission.taxi).GetComponent<MissionTaxi>();
        GameObject start = taxi.currentMission.startPoint;
        PlayerCar().position = start.transform.position;
        // One second inside the start is half of the 2 s, shown as 50%.
        EngineHost.Run(1, 0.25f);
        Assert.True(manager.bar.parent.gameObject.activeSelf);
        Assert.Equal("50%", manager.percent.text);
        // Leaving hides the progress bar a frame later; a full stay afterwards still completes the
        // point.
        PlayerCar().position = Vector3.zero;
        EngineHost.Frame(0.02f);
        Assert.False(manager.bar.parent.gameObject.activeSelf);
        DriveTo(start);
        Assert.True(taxi.currentMission.finishPoint.activeSelf);
    }

    [Fact]
    public void TaxiFailsWhenTheCountdownRunsOutOrThePassengerDies()
    {
        MissionTaxi taxi = StartJob(Mission.taxi).GetComponent<MissionTaxi>();
        DriveTo(taxi.currentMission.startPoint);
        // The countdown runs out within 10 s of pickup and fails the job, freeing every point.
        EngineHost.Run(10);
        Assert.True(manager.missionFailedGui.activeSelf);
        Assert.False(manager.countdownBar.parent.gameObject.activeSelf);
        AssertFreed(taxi.pointsList);

        manager.missionFailedGui.SetActive(false);
        PressStartWorking();
        // A dead passenger fails the job on the next frame, and a failed job pays nothing.
        taxi.currentMission.passenger.GetComponent<CharacterHealth>().Health = 0;
        EngineHost.Frame(0.02f);
        Assert.True(manager.missionFailedGui.activeSelf);
        AssertFreed(taxi.pointsList);
        Assert.Equal(0, SavedCoins());

        // The finish is never drawn on the start's stop point.
        for (int i = 0; i < 20; i++)
        {
            // Twenty draws in a row, each failed and followed by a frame before the next.
            taxi.Begin();
            Assert.NotSame(taxi.currentMission.startPoint, taxi.currentMission.finishPoint);
            taxi.MissionFailed();
            EngineHost.Frame(0.02f);
        }
    }

    [Fact]
    public void AmbulanceBlinksWhileCarryingThePatient()
    {
        MissionAmbulance ambulance = StartJob(Mission.ambulance).GetComponent<MissionAmbulance>();
        GameObject[] blinks = Object.FindObjectOfType<DriverAmbulance>().blinks;
        GameObject finish = ambulance.currentMission.finishPoint;
        DriveTo(ambulance.currentMission.startPoint);
        // The ambulance has no countdown, and its blinks are on only while the patient is aboard.
        Assert.All(blinks, blink => Assert.True(blink.activeSelf));
        Assert.True(finish.activeSelf);
        Assert.False(manager.countdownBar.parent.gameObject.activeSelf);

        DriveTo(finish);
        // It pays 120 coins and counts under Ambulance.
        Assert.Equal("Earned 120 coins", manager.rewardText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Ambulance"));
        Assert.All(blinks, blink => Assert.False(blink.activeSelf));
        AssertFreed(ambulance.pointsList);

        // The finish is never drawn on the start's stop point.
        for (int i = 0; i < 20; i++)
        {
            ambulance.Begin();
            Assert.NotSame(ambulance.currentMission.startPoint, ambulance.currentMission.finishPoint);
            ambulance.MissionFailed();
            EngineHost.Frame(0.02f);
        }
    }

    [Fact]
    public void PoliceTakeTheKilledSuspectInAndALaterJobRevivesHim()
    {
        MissionPolice police = StartJob(Mission.police).GetComponent<MissionPolice>();
        MissionPoliceUnit unit = police.currentMission;
        GameObject station = unit.startPoint, finish = unit.finishPoint;
        CharacterHealth suspect = unit.passenger.GetComponent<CharacterHealth>();
        Assert.True(unit.passenger.activeSelf);
        // The station stays hidden until the suspect is dead.
        Assert.False(station.activeSelf);

        suspect.Health = 0;
        EngineHost.Frame(0.02f);
        Assert.True(station.activeSelf);
        DriveTo(station);
        // At the station he is marked captured and hidden along with the station, the finish shows
        // and the police blinks turn on.
        Assert.True(police.captured);
        Assert.False(unit.passenger.activeSelf || station.activeSelf);
        Assert.True(finish.activeSelf);
        Assert.All(Object.FindObjectOfType<DriverPolice>().blinks, blink => Assert.True(blink.activeSelf));
        DriveTo(finish);
        // Delivery pays 200, clears captured, counts under Police and leaves no star lit, although
        // the suspect was killed.
        Assert.Equal("Earned 200 coins", manager.rewardText.text);
        Assert.False(police.captured);
        Assert.Equal(1, PlayerPrefs.GetInt("Police"));
        Assert.Equal(0, Stars());

        PressStartWorking();
        // The next job restores the suspect to full health and shows him again.
        Assert.Equal(suspect.MaxHealth, suspect.Health);
        Assert.True(unit.passenger.activeSelf);
    }

    [Fact]
    public void TruckCargoIsDroppedAtTheDestinationAndTheStopPointPaysOnce()
    {
        MissionTruck truck = StartJob(Mission.truck).GetComponent<MissionTruck>();
        GameObject cargo = Object.FindObjectOfType<DriverTruck>().cargo;
        GameObject finish = truck.currentMission.finishPoint;
        Transform destination = PropPoint(truck.pointsList, finish);
        // The truck has no pickup, so its finish shows as soon as the job starts.
        Assert.True(finish.activeSelf);
        DriveTo(finish);
        Assert.Equal("Earned 80 coins", manager.rewardText.text);
        Assert.Null(cargo.transform.parent);
        // The cargo is unparented at the destination's x and z, with y at -0.9.
        Assert.Equal(new Vector3(destination.position.x, -0.9f, destination.position.z), cargo.transform.position);
        AssertFreed(truck.pointsList);

        // With both lists narrowed to this one pair, the next job must use the same stop point,
        // and it pays again: 160 coins in all and a Truck count of 2.
        truck.pointsList.stopPoints = new List<GameObject> { finish };
        truck.pointsList.propPoints = new List<Transform> { destination };
        PressStartWorking();
        DriveTo(finish);
        Assert.Equal(160, SavedCoins());
        Assert.Equal(2, PlayerPrefs.GetInt("Truck"));
    }

    [Fact]
    public void FirefighterJobStartsAndNothingHappens()
    {
        StartJob(Mission.firefighter);
        EngineHost.Run(1);
        // A second after the start no mission point exists and neither result screen shows.
        Assert.Null(Object.FindObjectOfType<MissionPoint>());
        Assert.False(manager.missionCompletedGui.activeSelf || manager.missionFailedGui.activeSelf);
    }
}
