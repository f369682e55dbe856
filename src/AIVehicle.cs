/*
 * Once per second, checks how far this vehicle is from the player. Beyond clearDistance it is
 * deactivated and added to CreateAI's available vehicle list for reuse.
 */
using UnityEngine;

public class AIVehicle : MonoBehaviour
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
            // Squared lengths avoid a square root: with clearDistance 150 the test is sqrMagnitude
            // > 22500. A deactivated object gets no more Update calls, so it is added to the list
            // only once per deactivation.
            if ((myTransform.position - GameController.Instance.player.transform.position).sqrMagnitude > (clearDistance * clearDistance))
            {
                gameObject.SetActive(false);
                CreateAI.CREATE_AI.availableVehicleList.Add(gameObject);
            }
            time = timeBetweenUpdates;
        }
        time -= Time.deltaTime;
    }
}
