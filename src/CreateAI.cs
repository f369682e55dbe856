using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns cops for Offence at its spawn points, near the player or farther out, and once a second
/// hands one pooled car and one pooled person back out at a far point.
/// </summary>
public class CreateAI : MonoBehaviour
{
    public static CreateAI CREATE_AI;

    public Transform[] spawnPoints;
    // One prefab per cop type: 0, 1 and 2 for one, two and three stars.
    public GameObject[] copPrefabs;
    public float nearDistance = 50;
    // Kept below the clearDistance of Cop and the traffic, so a new one is not cleared at once.
    public float farDistance = 120;

    [HideInInspector]
    public List<GameObject> availableVehicleList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> availableHumanList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> availableCopsList = new List<GameObject>();

    private float time;
    private float timeBetweenUpdates = 1;

    void Awake()
    {
        CREATE_AI = this;
    }
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = timeBetweenUpdates;
            Reuse(availableVehicleList);
            Reuse(availableHumanList);
        }
    }
    public bool CreateAICopNear(int type)
    {
        return CreateAICop(type, 0, nearDistance);
    }
    public bool CreateAICopFar(int type)
    {
        return CreateAICop(type, nearDistance, farDistance);
    }
    /// <summary>
    /// Tries one random spawn point; a pooled cop of that type is reused before a new one is made.
    /// </summary>
    bool CreateAICop(int type, float minDistance, float maxDistance)
    {
        Transform point = RandomPoint(minDistance, maxDistance);
        if (!point)
        {
            return false;
        }
        string copName = copPrefabs[type].name + "(Clone)";
        GameObject cop = availableCopsList.Find(c => c.name == copName);
        if (cop)
        {
            availableCopsList.Remove(cop);
        }
        else
        {
            cop = Instantiate(copPrefabs[type], point.position, point.rotation);
        }
        Place(cop, point);
        return true;
    }
    void Reuse(List<GameObject> pool)
    {
        Transform point = RandomPoint(nearDistance, farDistance);
        if (pool.Count > 0 && point)
        {
            Place(pool[0], point);
            pool.RemoveAt(0);
        }
    }
    /// <summary>
    /// One random spawn point, or null when it is not between the two distances from the player.
    /// </summary>
    Transform RandomPoint(float minDistance, float maxDistance)
    {
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        float distance = (point.position - GameController.Instance.player.transform.position).sqrMagnitude;
        if (distance < minDistance * minDistance || distance >= maxDistance * maxDistance)
        {
            return null;
        }
        return point;
    }
    void Place(GameObject ai, Transform point)
    {
        ai.transform.position = point.position;
        ai.transform.rotation = point.rotation;
        ai.SetActive(true);
    }
}
