/*
 * Runs the taxi mission. Begin picks the entry from the stored "Taxi" counter, fills any unset
 * start, finish or pickup point from a shared PointsList, freezes the passenger's AI and places
 * them at the pickup. Update fails the run if the passenger dies. On completion, the passenger is
 * moved to a destination prop point before DisableCurrentMissionObjects restores their AI. That
 * method also clears every reference that Begin or completion filled in at random. The random*
 * flags keep points set in the inspector, and their components, untouched.
 */
using UnityEngine;
using CoverShooter;

/// <summary>
/// Because this is a class, currentMission is the array element itself, so any point filled in at
/// random stays written on it until it is cleared.
/// </summary>
[System.Serializable]
public class MissionTaxiUnit
{
    public GameObject startPoint;
    public GameObject finishPoint;
    public GameObject passenger;
    public Transform passengerInitPoint;
    public Transform passengerDestPoint;

    public int rewardAmount;
}
public class MissionTaxi : MonoBehaviour
{
    public MissionTaxiUnit[] mission;

    public PointsList pointsList;
    public float neededTime;

    [HideInInspector]
    public MissionTaxiUnit currentMission;
    [HideInInspector]
    public bool started;

    CharacterHealth passengerHealth;

    /// <summary>
    /// Each index is used in both stopPoints and propPoints, so propPoints needs at least as many
    /// entries as stopPoints.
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
        // For example, with 4 entries and a stored counter of 7, the clamp gives index 3, so the
        // last mission repeats.
        int missionNum = Mathf.Clamp(PlayerPrefs.GetInt("Taxi", 0),0, mission.Length-1);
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
            // This PointTaxi exists only on a randomly chosen point and is destroyed when the
            // mission ends.
            var startPoint = currentMission.startPoint.AddComponent<PointTaxi>();
            startPoint.isStartPoint = true;
        }
        currentMission.startPoint.SetActive(true);

        //empty finish point
        if (!currentMission.finishPoint)
        {
            randomFinishPoint = true;
            currentMission.finishPoint = pointsList.stopPoints[randomFinishNum];
            var finishPoint = currentMission.finishPoint.AddComponent<PointTaxi>();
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
        // The NavMeshAgent is disabled before the transform is set below, so the agent does not
        // drive the position.
        currentMission.passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;

        currentMission.passenger.SetActive(true);

        if (!currentMission.passengerInitPoint)
        {
            randomPassengerInitPoint = true;
            // The pickup is the prop point that shares its index with the start stop point.
            currentMission.passengerInitPoint = pointsList.propPoints[randomStartNum];
        }
        currentMission.passenger.transform.position = currentMission.passengerInitPoint.position;
        currentMission.passenger.transform.rotation = currentMission.passengerInitPoint.rotation;

        if (!currentMission.passengerDestPoint)
        {
            // The destination is chosen only in MissionCompleted, from the finish index.
            randomPassengerDestPoint = true;
        }

        started = true;
    }
	void Update ()
    {
		// Nulling passengerHealth first makes the failure fire only once per run.
		if(passengerHealth && passengerHealth.Health <= 0)
        {
            passengerHealth = null;
            MissionFailed();
        }
	}
    public void MissionCompleted()
    {
        GetComponent<MissionManager>().MissionCompleted(currentMission.rewardAmount);

        // The passenger is moved before DisableCurrentMissionObjects runs, because that call
        // clears a randomly chosen passengerDestPoint. For example, with finish index 3 the
        // passenger lands on propPoints[3], the prop point paired with the finish stop.
        currentMission.passenger.SetActive(true);
        if (randomPassengerDestPoint)
        {
            currentMission.passengerDestPoint = pointsList.propPoints[randomFinishNum];
        }
        currentMission.passenger.transform.position = currentMission.passengerDestPoint.position;
        DisableCurrentMissionObjects();

        passengerHealth = null;

        started = false;

        GetComponent<MissionManager>().countdownBar.parent.gameObject.SetActive(false);

        // Raising the counter makes the next Begin choose the following entry, capped at the last
        // one.
        PlayerPrefs.SetInt("Taxi", PlayerPrefs.GetInt("Taxi", 0) + 1);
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
            Destroy(currentMission.startPoint.GetComponent<PointTaxi>());
        }
        currentMission.startPoint.SetActive(false);
        currentMission.startPoint.GetComponent<MeshRenderer>().enabled = true;

        if(randomFinishPoint)
        {
            Destroy(currentMission.finishPoint.GetComponent<PointTaxi>());
        }
        currentMission.finishPoint.SetActive(false);
        currentMission.finishPoint.GetComponent<MeshRenderer>().enabled = true;

        GetComponent<MissionManager>().bar.parent.gameObject.SetActive(false);

        // This undoes Begin's freeze so the passenger moves on its own again.
        currentMission.passenger.GetComponent<AICharacterControl>().stay = false;
        currentMission.passenger.GetComponent<AiHuman>().enabled = true;
        currentMission.passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;

        // Clearing the randomly filled references lets the next Begin draw fresh points.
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
