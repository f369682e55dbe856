using UnityEngine;

/// <summary>
/// Holds the player and the car camera. The player starts seated in a car, parented to it, so its
/// position is the car's; when that car is destroyed under him he is forced out at the driver door.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public GameObject player;
    public GameObject carCamera;
    [HideInInspector]
    public bool getOutCar;

    void Awake()
    {
        Instance = this;
    }
    void Update()
    {
        // Set by CarDamage before the car explodes: the car stops, the player stands at its driver
        // door and the car camera is turned off.
        if (getOutCar)
        {
            getOutCar = false;
            Transform car = carCamera.GetComponent<RCC_Camera>().playerCar;
            car.GetComponent<RCC_CarControllerV3>().enabled = false;
            Transform door = car.GetComponent<CarComponents>().handleTriggerDriver;
            player.transform.parent = null;
            player.transform.position = door.position;
            player.transform.rotation = door.rotation;
            carCamera.SetActive(false);
        }
    }
}
