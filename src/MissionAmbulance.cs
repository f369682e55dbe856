/*
 * Runs the ambulance mission. Begin picks the mission entry from the stored "Ambulance" counter,
 * fills any unset start, finish or passenger point from a shared PointsList, and freezes the
 * passenger at the pickup. Update fails the run if the passenger's health reaches zero.
 * MissionCompleted and MissionFailed report to the MissionManager on the same GameObject, then
 * DisableCurrentMissionObjects undoes Begin's changes. The random* flags record which points Begin
 * filled in, so only those lose their added PointAmbulance and are cleared again. Points set in
 * the inspector are left intact.
 */
using UnityEngine;
using CoverShooter;

/// <summary>
/// One mission entry; any point left empty is filled in by Begin. Because this is a class,
/// currentMission is the array element itself, so Begin's assignments change the stored entry until
/// they are cleared.
/// </summary>
[System.Serializable]
public class MissionAmbulanceUnit
{
    public GameObject startPoint;
    public GameObject finishPoint;
    public GameObject passenger;
    public Transform passengerInitPoint;
    public Transform passengerDestPoint;

    public int rewardAmount;
}
public class MissionAmbulance : MonoBehaviour
{
    public MissionAmbulanceUnit[] mission;

    public PointsList pointsList;
    public float neededTime;

    [HideInInspector]
    public MissionAmbulanceUnit currentMission;
    [HideInInspector]
    public bool started;

    /// <summary>
    /// Set by Begin and nulled by every ending, which switches off the death check in Update.
    /// </summary>
    CharacterHealth passengerHealth;

    /// <summary>
    /// The same index is used in both pointsList.stopPoints and pointsList.propPoints, so
    /// propPoints needs at least as many entries as stopPoints.
    /// </summary>
    int randomStartNum;
    int randomFinishNum;

    bool randomStartPoint;
    bool randomFinishPoint;
    bool randomPassengerInitPoint;
    bool randomPassengerDestPoint;

    void Start ()
    {

	}
    public void Begin()
    {
        // Clamping makes progress past the last entry repeat the final mission. For example, with
        // 3 entries and a stored value of 5, index 2 is used. The array must hold at least one
        // entry.
        int missionNum = Mathf.Clamp(PlayerPrefs.GetInt("Ambulance", 0),0, mission.Length-1);
        currentMission = mission[missionNum];

        // The finish is drawn again until it differs from the start, when there is more than one
        // stop point.
        randomStartNum = Random.Range(0, pointsList.stopPoints.Count);
        randomFinishNum = Random.Range(0, pointsList.stopPoints.Count);
        while (randomFinishNum == randomStartNum && pointsList.stopPoints.Count > 1)
        {
            randomFinishNum = Random.Range(0, pointsList.stopPoints.Count);
        }

        randomStartPoint = false;
        randomFinishPoint = false;
        randomPassengerInitPoint = false;
        randomPassengerDestPoint = false;

        //empty start point
        if (!currentMission.startPoint)
        {
            randomStartPoint = true;
            currentMission.startPoint = pointsList.stopPoints[randomStartNum];
            // The component is added only to a randomly chosen point. DisableCurrentMissionObjects
            // destroys it again, so stop points do not pick up extra components across runs.
            var startPoint = currentMission.startPoint.AddComponent<PointAmbulance>();
            startPoint.isStartPoint = true;
        }
        currentMission.startPoint.SetActive(true);

        //empty finish point
        if (!currentMission.finishPoint)
        {
            randomFinishPoint = true;
            currentMission.finishPoint = pointsList.stopPoints[randomFinishNum];
            var finishPoint = currentMission.finishPoint.AddComponent<PointAmbulance>();
            finishPoint.isStopPoint = true;
        }
        // At Begin only the start point is shown; the finish stays hidden.
        currentMission.finishPoint.SetActive(false);

        //check is passenger alive?
        passengerHealth = currentMission.passenger.GetComponent<CharacterHealth>();

        //passenger on start point
        currentMission.passenger.GetComponent<AICharacterControl>().stay = true;
        currentMission.passenger.GetComponent<AiHuman>().enabled = false;
        currentMission.passenger.GetComponent<CitizenCustomizerType>().enabled = true;
        // The wandering AI and the NavMeshAgent are turned off before the transform is moved
        // below, so the agent does not drive the passenger's position.
        // DisableCurrentMissionObjects turns both back on.
        currentMission.passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

        currentMission.passenger.SetActive(true);

        if (!currentMission.passengerInitPoint)
        {
            randomPassengerInitPoint = true;
            // The pickup is the prop point with the same index as the chosen start stop point.
            currentMission.passengerInitPoint = pointsList.propPoints[randomStartNum];
        }
        currentMission.passenger.transform.position = currentMission.passengerInitPoint.position;
        currentMission.passenger.transform.rotation = currentMission.passengerInitPoint.rotation;

        if (!currentMission.passengerDestPoint)
        {
            // Only the flag is set here; the destination field itself stays empty.
            randomPassengerDestPoint = true;
        }

        started = true;
    }
	void Update ()
    {
		// passengerHealth is nulled before calling MissionFailed, so the failure fires once. It
		// stays null until the next Begin.
		if(passengerHealth && passengerHealth.Health <= 0)
        {
            passengerHealth = null;
            MissionFailed();
        }
	}
    public void MissionCompleted()
    {
        GetComponent<MissionManager>().MissionCompleted(currentMission.rewardAmount);
        DisableCurrentMissionObjects();

        passengerHealth = null;

        started = false;

        GetComponent<MissionManager>().countdownBar.parent.gameObject.SetActive(false);

        PlayerPrefs.SetInt("Ambulance", PlayerPrefs.GetInt("Ambulance", 0) + 1);
    }

    public void MissionFailed()
    {
        GetComponent<MissionManager>().MissionFailed();
        DisableCurrentMissionObjects();

        passengerHealth = null;

        started = false;
    }

    void DisableCurrentMissionObjects()
    {
        if (randomStartPoint)
        {
            Destroy(currentMission.startPoint.GetComponent<PointAmbulance>());
        }
        currentMission.startPoint.SetActive(false);
        // The renderer is re-enabled so the point is drawn the next time it is activated.
        currentMission.startPoint.GetComponent<MeshRenderer>().enabled = true;

        if(randomFinishPoint)
        {
            Destroy(currentMission.finishPoint.GetComponent<PointAmbulance>());
        }
        currentMission.finishPoint.SetActive(false);
        currentMission.finishPoint.GetComponent<MeshRenderer>().enabled = true;

        GetComponent<MissionManager>().bar.parent.gameObject.SetActive(false);

        currentMission.passenger.GetComponent<AICharacterControl>().stay = false;
        currentMission.passenger.GetComponent<AiHuman>().enabled = true;
        currentMission.passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;

        // This expects the camera's player car to carry a DriverAmbulance; all of its blink
        // objects are switched off.
        GameObject[] blinks = FindObjectOfType<RCC_Camera>().playerCar.GetComponent<DriverAmbulance>().blinks;
        foreach (GameObject blink in blinks)
        {
            blink.SetActive(false);
        }

        // Clearing the randomly filled references lets the next Begin draw fresh points. Without
        // this, Begin would reuse the same point, now without its PointAmbulance component.
        if (randomStartPoint)
        {
            currentMission.startPoint = null;
        }
        if (randomFinishPoint)
        {
            currentMission.finishPoint = null;
        }
        if (randomPassengerInitPoint)
        {
            currentMission.passengerInitPoint = null;
        }
        if (randomPassengerDestPoint)
        {
            currentMission.passengerDestPoint = null;
        }
    }
}
