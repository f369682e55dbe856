using UnityEngine;

/// <summary>
/// On the player's ambulance: the lights that blink while a patient is carried.
/// </summary>
public class DriverAmbulance : MonoBehaviour
{
    public GameObject[] blinks;
}
