using UnityEngine;

/// <summary>
/// On the player's truck: the cargo it carries.
/// </summary>
public class DriverTruck : MonoBehaviour
{
    public GameObject cargo;
}
