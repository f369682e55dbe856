using UnityEngine;

/// <summary>
/// What the jobs' points do alike: while the player stays inside the point, MissionManager's bar
/// fills over the job's neededTime, and leaving early hides it and starts over. Once the time is
/// reached the marker and the bar hide and the job goes on in Reached.
/// </summary>
public abstract class MissionPoint : MonoBehaviour
{
    public bool isStartPoint;
    public bool isStopPoint;

    private bool playerInside;
    private float time;

    protected abstract float NeededTime(MissionManager missionManager);
    protected abstract void Reached(MissionManager missionManager);

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInside = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            StopCounting(FindObjectOfType<MissionManager>());
        }
    }
    void OnDisable()
    {
        playerInside = false;
        time = 0;
    }
    void Update()
    {
        if (!playerInside)
        {
            return;
        }
        MissionManager missionManager = FindObjectOfType<MissionManager>();
        float neededTime = NeededTime(missionManager);
        time += Time.deltaTime;
        float progress = Mathf.Clamp01(time / neededTime);
        missionManager.bar.parent.gameObject.SetActive(true);
        missionManager.bar.localScale = new Vector3(progress, 1, 1);
        missionManager.percent.text = (int)(progress * 100) + "%";
        if (time >= neededTime)
        {
            StopCounting(missionManager);
            GetComponent<MeshRenderer>().enabled = false;
            Reached(missionManager);
        }
    }
    void StopCounting(MissionManager missionManager)
    {
        playerInside = false;
        time = 0;
        missionManager.bar.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The passenger or suspect gets in: it hides with this point, and the finish point shows.
    /// </summary>
    protected void PickUp(GameObject passenger, GameObject finishPoint)
    {
        passenger.SetActive(false);
        gameObject.SetActive(false);
        finishPoint.SetActive(true);
    }
    protected void BlinksOn(GameObject[] blinks)
    {
        foreach (GameObject blink in blinks)
        {
            blink.SetActive(true);
        }
    }
}
