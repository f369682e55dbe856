using UnityEngine;

/// <summary>
/// On the player's police car: the lights that blink while a suspect is carried.
/// </summary>
public class DriverPolice : MonoBehaviour
{
    public GameObject[] blinks;
}
