/*
 * A collectable coin that bobs above its spawn point and gives its amount to MissionManager when
 * an object tagged Player enters its trigger.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    public float speedPingPong = 0;
    Vector3 point1;
    Vector3 point2;
    int amount;
    Transform m_transform;
	// Use this for initialization
	void Start () {
        m_transform = transform;
        point1 = m_transform.position + new Vector3(0,0.2f,0);
        point2 = m_transform.position - new Vector3(0, 0.2f, 0);
        // The integer Random.Range excludes 4, so the amount is 10, 20 or 30.
        amount = Random.Range(1, 4) * 10;
    }
	
	// Update is called once per frame
	void Update () {
        // PingPong stays between 0 and 0.5, so Lerp moves the coin between 0.2 above its start and
        // the start position itself.
        float lerp = Mathf.PingPong(Time.time * speedPingPong, 0.5f);
        m_transform.position = Vector3.Lerp(point1, point2, lerp);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Needs a MissionManager in the scene. The coin is destroyed so it pays only once.
            FindObjectOfType<MissionManager>().AddMoney(amount);
            Destroy(gameObject);
        }
    }
}
