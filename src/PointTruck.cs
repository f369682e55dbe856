using UnityEngine;

/// <summary>
/// Truck stop: the cargo is delivered at the finish.
/// </summary>
public class PointTruck : MissionPoint
{
    protected override float NeededTime(MissionManager missionManager)
    {
        return missionManager.GetComponent<MissionTruck>().neededTime;
    }
    protected override void Reached(MissionManager missionManager)
    {
        missionManager.GetComponent<MissionTruck>().MissionCompleted();
    }
}
