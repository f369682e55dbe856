/*
 * Runs the police mission. Only the finish point and the passenger's spawn are filled in at
 * random; the start point must come from the mission entry. Begin revives a dead passenger, places
 * them at a prop point and activates them. When the passenger's health later reaches zero, Update
 * shows the start point instead of failing the run. Both endings report to MissionManager, undo
 * Begin's changes and reset started and captured. Completion also advances the "Police" counter.
 */
using UnityEngine;
using CoverShooter;

/// <summary>
/// Begin never fills startPoint, yet Update and DisableCurrentMissionObjects use it, so every entry
/// needs a startPoint set.
/// </summary>
[System.Serializable]
public class MissionPoliceUnit
{
    public GameObject startPoint;
    public GameObject finishPoint;
    public GameObject passenger;
    public Transform passengerInitPoint;
    public Transform passengerDestPoint;

    public int rewardAmount;
}
public class MissionPolice : MonoBehaviour
{
    public MissionPoliceUnit[] mission;

    public PointsList pointsList;
    public float neededTime;

    [HideInInspector]
    public MissionPoliceUnit currentMission;
    [HideInInspector]
    public bool started;
    /// <summary>
    /// Both ending methods clear this to false.
    /// </summary>
    [HideInInspector]
    public bool captured;

    CharacterHealth passengerHealth;

    /// <summary>
    /// Here randomStartNum only chooses the passenger's prop point. The finish is not redrawn, so
    /// the two numbers can be equal.
    /// </summary>
    int randomStartNum;
    int randomFinishNum;

    bool randomFinishPoint;
    bool randomPassengerInitPoint;

    void Start ()
    {

	}
    public void Begin()
    {
        // Clamping repeats the last entry once progress passes the end of the array.
        int missionNum = Mathf.Clamp(PlayerPrefs.GetInt("Police", 0), 0, mission.Length - 1);
        currentMission = mission[missionNum];

        randomStartNum = Random.Range(0, pointsList.stopPoints.Count);
        randomFinishNum = Random.Range(0, pointsList.stopPoints.Count);

        randomFinishPoint = false;
        randomPassengerInitPoint = false;

        //empty finish point
        if (!currentMission.finishPoint)
        {
            randomFinishPoint = true;
            currentMission.finishPoint = pointsList.stopPoints[randomFinishNum];
            var finishPoint = currentMission.finishPoint.AddComponent<PointPolice>();
            finishPoint.isStopPoint = true;
        }
        currentMission.finishPoint.SetActive(false);


        //check is passenger alive?
        passengerHealth = currentMission.passenger.GetComponent<CharacterHealth>();
        // A passenger left dead by an earlier run is resurrected first, so the check in Update
        // starts from a living character.
        if (passengerHealth.Health <= 0)
        {
            currentMission.passenger.GetComponent<AICharacterControl>().OnResurect();
        }

        //passenger on start point
        currentMission.passenger.GetComponent<AiHuman>().enabled = false;
        currentMission.passenger.GetComponent<CitizenCustomizerType>().enabled = true;

        if (!currentMission.passengerInitPoint)
        {
            randomPassengerInitPoint = true;
            currentMission.passengerInitPoint = pointsList.propPoints[randomStartNum];
        }
        currentMission.passenger.transform.position = currentMission.passengerInitPoint.position;
        currentMission.passenger.transform.rotation = currentMission.passengerInitPoint.rotation;

        started = true;

        currentMission.passenger.SetActive(true);
    }
	void Update ()
    {
		// This fires once per Begin: passengerHealth is nulled and the start point is shown, and
		// the mission keeps running until an ending method is called.
		if(passengerHealth && passengerHealth.Health <= 0)
        {
            passengerHealth = null;
            currentMission.startPoint.SetActive(true);
        }
	}
    public void MissionCompleted()
    {
        GetComponent<MissionManager>().MissionCompleted(currentMission.rewardAmount);
        DisableCurrentMissionObjects();

        passengerHealth = null;

        started = false;
        captured = false;

        GetComponent<MissionManager>().countdownBar.parent.gameObject.SetActive(false);

        PlayerPrefs.SetInt("Police", PlayerPrefs.GetInt("Police", 0) + 1);
    }

    public void MissionFailed()
    {
        GetComponent<MissionManager>().MissionFailed();
        DisableCurrentMissionObjects();

        passengerHealth = null;

        started = false;
        captured = false;
    }

    void DisableCurrentMissionObjects()
    {
        // The start point is hidden and its renderer restored. Its components are left alone
        // because Begin adds none to it.
        currentMission.startPoint.SetActive(false);
        currentMission.startPoint.GetComponent<MeshRenderer>().enabled = true;

        if(randomFinishPoint)
        {
            Destroy(currentMission.finishPoint.GetComponent<PointPolice>());
        }
        currentMission.finishPoint.SetActive(false);
        currentMission.finishPoint.GetComponent<MeshRenderer>().enabled = true;

        GetComponent<MissionManager>().bar.parent.gameObject.SetActive(false);

        // Only AiHuman is re-enabled, since Begin changes nothing else on the passenger's AI.
        currentMission.passenger.GetComponent<AiHuman>().enabled = true;

        // This expects the player car to carry a DriverPolice; all of its blink objects are
        // switched off.
        GameObject[] blinks = FindObjectOfType<RCC_Camera>().playerCar.GetComponent<DriverPolice>().blinks;
        foreach (GameObject blink in blinks)
        {
            blink.SetActive(false);
        }

        // Clearing the randomly filled references makes the next Begin draw new ones.
        if (randomFinishPoint)
        {
            currentMission.finishPoint = null;
        }
        if (randomPassengerInitPoint)
        {
            currentMission.passengerInitPoint = null;
        }
    }
}
