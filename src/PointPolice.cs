using UnityEngine;

/// <summary>
/// Police stop: the start, shown once the suspect is down, is where he is taken in; the finish is
/// where he is handed over.
/// </summary>
public class PointPolice : MissionPoint
{
    protected override float NeededTime(MissionManager missionManager)
    {
        return missionManager.GetComponent<MissionPolice>().neededTime;
    }
    protected override void Reached(MissionManager missionManager)
    {
        MissionPolice missionPolice = missionManager.GetComponent<MissionPolice>();
        if (isStartPoint)
        {
            missionPolice.captured = true;
            PickUp(missionPolice.currentMission.passenger, missionPolice.currentMission.finishPoint);
            BlinksOn(FindObjectOfType<RCC_Camera>().playerCar.GetComponent<DriverPolice>().blinks);
        }
        else if (isStopPoint)
        {
            missionPolice.MissionCompleted();
        }
    }
}
