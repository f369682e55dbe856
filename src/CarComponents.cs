/*
 * Manages a car's driver. One second after start it shows the driver seated with physics off. When
 * driving turns false while the driver is still parented, the driver is thrown out as a ragdoll at
 * the driver handle. Ten seconds later the driver is put back in the seat and hidden.
 */
using UnityEngine;
using System.Collections;

public class CarComponents : MonoBehaviour
{
    [Space(5)]
    public GameObject horn;
    public GameObject headLights;
    [HideInInspector]
    public bool driving = false;
    public Transform doorDriver;
    public Transform sitPointDriver;
    public Transform handleTriggerDriver;
    public Transform openDoorDriverPosition;
    public GameObject driver;
    private bool init;
    [Space(5)]
    public Transform doorPassenger;
    public Transform sitPointPassenger;
    public Transform handleTriggerPassenger;
    public Transform openDoorPassengerPosition;
    public GameObject passenger;
    [Space(5)]
    public bool missionCar;

    // Use this for initialization
    IEnumerator Start()
    {
        // The one-second wait delays all driver handling, because Update returns until init is
        // true.
        yield return new WaitForSeconds(1);
        if (driver)
        {
            driver.SetActive(true);
            BasicFunctions.DesactivateChildsRigidBody(driver.transform);
            driving = true;
        }
        init = true;
    }
    void Update()
    {
        if (!driver || !init)
            return;
        // Clearing the parent inside this block makes the condition false on the next frame, so
        // DisableDriver is scheduled only once per ejection.
        if (!driving && driver.transform.parent != null)
        {
            driver.GetComponent<Animator>().enabled = false;
            driver.transform.parent = null;
            // The Animator is turned off and physics turned on, so the body falls freely from the
            // handle position.
            driver.transform.position = handleTriggerDriver.position;
            driver.transform.rotation = handleTriggerDriver.rotation;
            BasicFunctions.ActivateChildsRigidBody(driver.transform);
            Invoke("DisableDriver", 10);
        }
    }
    /// <summary>
    /// Undoes the ejection: physics off, seated at sitPointDriver and parented there, then hidden.
    /// Setting driving back to true lets a later false trigger a new ejection.
    /// </summary>
    void DisableDriver()
    {
        BasicFunctions.DesactivateChildsRigidBody(driver.transform);
        driving = true;
        driver.transform.position = sitPointDriver.position;
        driver.transform.rotation = sitPointDriver.rotation;
        driver.GetComponent<Animator>().enabled = true;
        driver.transform.parent = sitPointDriver;
        driver.SetActive(false);
    }
}
