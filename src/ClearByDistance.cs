/*
 * Once per second, destroys this object if it is more than clearDistance from the player. The
 * default 90 means a squared distance of 8100.
 */
using UnityEngine;

public class ClearByDistance : MonoBehaviour
{
    private Transform myTransform;
    private float time;
    public float clearDistance = 90;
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
            // The timer is reset before the check, so a destroyed object gets no further Update
            // calls.
            time = timeBetweenUpdates;
            if ((myTransform.position - GameController.Instance.player.transform.position).sqrMagnitude > (clearDistance * clearDistance))
            {
                Destroy(gameObject);
            }
        }
        time -= Time.deltaTime;
    }
}
