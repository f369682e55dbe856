using UnityEngine;

/// <summary>
/// Returns a pedestrian to the pool once it is farther than clearDistance from the player. The
/// check runs once per second.
/// </summary>
public class AiHuman : MonoBehaviour
{
    private Transform myTransform;
    private float time;
    public float clearDistance = 150;
    private float timeBetweenUpdates = 1;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        time = timeBetweenUpdates;
    }
    // Update is called once per frame
    void Update()
    {
        if (time <= 0)
        {
            // Squared distances avoid a square root; at 150 the threshold is 22500.
            if ((myTransform.position - GameController.Instance.player.transform.position).sqrMagnitude > (clearDistance * clearDistance))
            {
                gameObject.SetActive(false);
                CreateAI.CREATE_AI.availableHumanList.Add(gameObject);
            }
            time = timeBetweenUpdates;
        }
        time -= Time.deltaTime;
    }
    // The health component's death message; a job's passenger or suspect, whose AiHuman the job
    // turned off, is no pedestrian.
    void OnDead()
    {
        if (enabled)
        {
            Offence.Instance.PedastrianKilled();
        }
    }
}
