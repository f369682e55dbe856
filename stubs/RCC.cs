// Stand-in for the Realistic Car Controller asset-store package: the car controller and the car
// camera, with only the members the game's scripts call. Nothing is driven; the host moves cars.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
