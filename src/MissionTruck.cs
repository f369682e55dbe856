/*
 * Runs the truck mission. Begin picks the entry from the "Truck" counter, uses either the
 * configured finish point or a random stop point with an added PointTruck, shows it, and takes the
 * cargo object from the player's car. MissionCompleted drops that cargo at the destination prop
 * point paired with the finish index and detaches it from the car. It then hides the finish and
 * clears whatever Begin filled in at random. MissionFailed leaves the cargo where it is.
 */
using UnityEngine;
using CoverShooter;

/// <summary>
/// The cargo field is overwritten by every Begin, so its inspector value is never used.
/// </summary>
[System.Serializable]
public class MissionTruckUnit
{
    public GameObject finishPoint;
    public GameObject cargo;
    public Transform cargoDestPoint;

    public int rewardAmount;
}
public class MissionTruck : MonoBehaviour
{
    public MissionTruckUnit[] mission;

    public PointsList pointsList;
    public float neededTime;

    [HideInInspector]
    public MissionTruckUnit currentMission;
    [HideInInspector]
    public bool started;

    GameObject cargoInCar;

    int randomFinishNum;

    bool randomFinishPoint;
    bool randomCargoDestPoint;

    public void Begin()
    {
        int missionNum = Mathf.Clamp(PlayerPrefs.GetInt("Truck", 0), 0, mission.Length - 1);
        currentMission = mission[missionNum];

        // One random index serves both the finish stop point and the cargo's prop point.
        randomFinishNum = Random.Range(0, pointsList.stopPoints.Count);

        randomFinishPoint = false;
        randomCargoDestPoint = false;

        //empty finish point
        if (!currentMission.finishPoint)
        {
            randomFinishPoint = true;
            currentMission.finishPoint = pointsList.stopPoints[randomFinishNum];
            currentMission.finishPoint.AddComponent<PointTruck>();
        }
        currentMission.finishPoint.SetActive(true);

        //get cargo in car
        cargoInCar = FindObjectOfType<RCC_Camera>().playerCar.GetComponent<DriverTruck>().cargo;
        currentMission.cargo = cargoInCar;

        started = true;

        if (!currentMission.cargoDestPoint)
        {
            randomCargoDestPoint = true;
        }
    }
    public void MissionCompleted()
    {
        GetComponent<MissionManager>().MissionCompleted(currentMission.rewardAmount);

        if (randomCargoDestPoint)
        {
            // A destination chosen at random uses the same index as the finish stop point.
            currentMission.cargoDestPoint = pointsList.propPoints[randomFinishNum];
        }
        // Only x and z come from the destination; the height is fixed at -0.9. For example, a
        // point at (12, 4, -30) places the cargo at (12, -0.9, -30).
        currentMission.cargo.transform.position = new Vector3(currentMission.cargoDestPoint.position.x, -0.9f, currentMission.cargoDestPoint.position.z);
        currentMission.cargo.transform.rotation = currentMission.cargoDestPoint.rotation;
        // SetParent(null) keeps the world position by default, so the cargo stays where it was
        // just placed and no longer follows the car.
        currentMission.cargo.transform.SetParent(null);
        cargoInCar = null;

        DisableCurrentMissionObjects();

        started = false;

        GetComponent<MissionManager>().countdownBar.parent.gameObject.SetActive(false);

        PlayerPrefs.SetInt("Truck", PlayerPrefs.GetInt("Truck", 0) + 1);
    }

    public void MissionFailed()
    {
        GetComponent<MissionManager>().MissionFailed();
        DisableCurrentMissionObjects();

        started = false;

    }

    void DisableCurrentMissionObjects()
    {
        currentMission.finishPoint.SetActive(false);
        currentMission.finishPoint.GetComponent<MeshRenderer>().enabled = true;


        // The added component is destroyed before the reference is nulled, while the point can
        // still be reached.
        if (randomFinishPoint)
        {
            Destroy(currentMission.finishPoint.GetComponent<PointTruck>());
            currentMission.finishPoint = null;
        }
        if (randomCargoDestPoint)
        {
            currentMission.cargoDestPoint = null;
        }

        GetComponent<MissionManager>().bar.parent.gameObject.SetActive(false);

    }
}
