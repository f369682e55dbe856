/*
 * A police unit that reports its death once and is removed when far from the player. A living cop
 * goes back to CreateAI's cops list, and a dead one is destroyed.
 */
using UnityEngine;

public class Cop : MonoBehaviour
{
    private bool killed = false;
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
    public void OnDead()
    {
        // killed keeps repeated death messages from counting the same cop more than once.
        if (!killed)
        {
            Offence.Instance.CopsKilled();
            killed = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (time <= 0)
        {
            if ((myTransform.position - GameController.Instance.player.transform.position).sqrMagnitude > (clearDistance * clearDistance))
            {
                // Each far-away cop lowers the danger level by 2 before it is removed, whether it
                // is alive or dead.
                Offence.Instance.DangerousLevelDown(2);
                if (!killed)
                {
                    // A living cop is added to the pool and then deactivated. Deactivation stops
                    // Update, so it is queued only once.
                    CreateAI.CREATE_AI.availableCopsList.Add(gameObject);
                    gameObject.SetActive(false);
                }
                else {
                    Destroy(gameObject);
                }
            }
            time = timeBetweenUpdates;
        }
        time -= Time.deltaTime;
    }
}
