using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stop points the jobs pick at random, each paired by index with the prop point where a passenger
/// waits or a cargo is dropped.
/// </summary>
public class PointsList : MonoBehaviour
{
    public List<GameObject> stopPoints;
    public List<Transform> propPoints;
}
