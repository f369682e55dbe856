using UnityEngine;

/// <summary>
/// Taxi stop: the passenger gets in at the start, under the countdown, and pays at the finish.
/// </summary>
public class PointTaxi : MissionPoint
{
    protected override float NeededTime(MissionManager missionManager)
    {
        return missionManager.GetComponent<MissionTaxi>().neededTime;
    }
    protected override void Reached(MissionManager missionManager)
    {
        MissionTaxi missionTaxi = missionManager.GetComponent<MissionTaxi>();
        if (isStartPoint)
        {
            PickUp(missionTaxi.currentMission.passenger, missionTaxi.currentMission.finishPoint);
            // CountdownTimer fails the job when it runs out.
            missionManager.countdownBar.parent.gameObject.SetActive(true);
        }
        else if (isStopPoint)
        {
            missionTaxi.MissionCompleted();
        }
    }
}
