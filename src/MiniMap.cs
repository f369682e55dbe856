/*
 * Each frame, keeps a map marker and an overhead camera above the player. Both point straight down
 * and turn with the player's yaw, so the map rotates with the player's heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    public Transform playerIndicatorTransform;
    public Transform playerTransform;
    public Transform miniMapCamera;

    [HideInInspector]
    public Transform mainCharacter;

    void Start ()
    {
        mainCharacter = playerTransform;
    }
    public void SetNextSector()
    {
    }
    void Update ()
    {
        // The marker is placed at height 300 and the camera at 600, so the camera always stays
        // above the marker.
        playerIndicatorTransform.position = new Vector3(mainCharacter.position.x, 300, mainCharacter.position.z);
        playerIndicatorTransform.rotation = Quaternion.Euler(90, mainCharacter.eulerAngles.y, 0);

        miniMapCamera.position = new Vector3(mainCharacter.position.x, 600, mainCharacter.position.z);
        miniMapCamera.rotation = Quaternion.Euler(90, mainCharacter.eulerAngles.y, 0);
    }
}
