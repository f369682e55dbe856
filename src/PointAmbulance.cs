using UnityEngine;

/// <summary>
/// Ambulance stop: the patient gets in at the start and the lights blink until the finish.
/// </summary>
public class PointAmbulance : MissionPoint
{
    protected override float NeededTime(MissionManager missionManager)
    {
        return missionManager.GetComponent<MissionAmbulance>().neededTime;
    }
    protected override void Reached(MissionManager missionManager)
    {
        MissionAmbulance missionAmbulance = missionManager.GetComponent<MissionAmbulance>();
        if (isStartPoint)
        {
            PickUp(missionAmbulance.currentMission.passenger, missionAmbulance.currentMission.finishPoint);
            BlinksOn(FindObjectOfType<RCC_Camera>().playerCar.GetComponent<DriverAmbulance>().blinks);
        }
        else if (isStopPoint)
        {
            missionAmbulance.MissionCompleted();
        }
    }
}
