/*
 * Tracks a vehicle's damage and explodes it. Start creates smoke and fire emitters as children.
 * One second later it adds a CharacterHealth with 1000 health to the child tagged VehicleCollider
 * and links it back to this component. Each frame the health field drives the effects: smoke
 * between 250 and 500, fire at 250 or below with a 10-second fuse, and an explosion at 0. Explode
 * swaps the car for the wreck prefab, deactivates it, returns it to CreateAI's vehicle list and
 * reports to Offence.
 */
using UnityEngine;
using System.Collections;

public class CarDamage : MonoBehaviour
{
    public int index;
    public float health;
    public GameObject carDamageSmokePrefab;
    public GameObject carDamageFirePrefab;
    public GameObject explodedCarPrefab;
    private EllipsoidParticleEmitter carDamageSmoke;
    private EllipsoidParticleEmitter carDamageFire;
    private Rigidbody rb;
    private bool init = false;
    private float timeToExplode = 10;

    IEnumerator Start()
    {
        rb = GetComponent<Rigidbody>();
        if (carDamageSmokePrefab)
        {
            GameObject smoke = Instantiate(carDamageSmokePrefab);
            carDamageSmoke = smoke.GetComponent<EllipsoidParticleEmitter>();
            carDamageSmoke.emit = false;
            carDamageSmoke.transform.parent = transform;
            carDamageSmoke.transform.localPosition = Vector3.zero;
            carDamageSmoke.transform.localRotation = Quaternion.identity;
            // The emitter is turned half a turn about the vertical axis so it faces the rear of
            // the car.
            carDamageSmoke.transform.Rotate(new Vector3(0, 180, 0));
            carDamageSmoke.name = carDamageSmokePrefab.name + "_" + index;
        }
        if (carDamageFirePrefab)
        {
            GameObject fire = Instantiate(carDamageFirePrefab);
            carDamageFire = fire.GetComponent<EllipsoidParticleEmitter>();
            carDamageFire.emit = false;
            carDamageFire.transform.parent = transform;
            carDamageFire.transform.localPosition = Vector3.zero;
            carDamageFire.transform.localRotation = Quaternion.identity;
            carDamageFire.transform.Rotate(new Vector3(0, 180, 0));
            carDamageFire.name = carDamageFirePrefab.name + "_" + index;
        }

        // Health is set up a second later. Update does nothing until init is set.
        yield return new WaitForSeconds(1);
        Transform collider = null;
        // Any exception from the tag search is swallowed, which leaves collider null and skips the
        // health setup.
        try
        {
            collider = BasicFunctions.GetTransformInChildsByTag(transform, "VehicleCollider");
        } catch{
        }
        // Only a collider without a CharacterHealth gets one. A car that already has one keeps its
        // current health value instead of being reset to 1000.
        if (collider && !collider.gameObject.GetComponent<CoverShooter.CharacterHealth>())
        {
            CoverShooter.CharacterHealth characterHealth = collider.gameObject.AddComponent<CoverShooter.CharacterHealth>();
            characterHealth.carDamage = this;
            characterHealth.MaxHealth = 1000;
            characterHealth.Health = 1000;
            health = 1000;
        }
        init = true;
    }

    public void ExpodeCar()
    {
        StartCoroutine("Explode");
    }

    IEnumerator Explode()
    {
        yield return new WaitForSeconds(0.1f);
        // Without explodedCarPrefab nothing happens: the car stays active and no offence is
        // reported.
        if (explodedCarPrefab)
        {
            Instantiate(explodedCarPrefab, transform.position, transform.rotation);
            timeToExplode = 10;
            gameObject.SetActive(false);
            CreateAI.CREATE_AI.availableVehicleList.Add(gameObject);
            Offence.Instance.CarsExploded();
        }
    }

    void Update()
    {
        if (init)
        {
            if (carDamageSmoke)
            {
                // Example: health 400 emits smoke only, and health 200 switches smoke off and
                // emits fire.
                if (250 <= health && health < 500)
                {
                    carDamageSmoke.emit = true;
                    if (!rb)
                    {
                        rb = GetComponent<Rigidbody>();
                    }
                    // Particles drift against the car's motion. At 20 m/s forward they move 2 m/s
                    // backward.
                    carDamageSmoke.worldVelocity = -0.1f * rb.velocity;
                }
                else
                {
                    carDamageSmoke.emit = false;
                }
            }
            if (carDamageFire)
            {
                if (health <= 250)
                {
                    carDamageFire.emit = true;
                    if (!rb)
                    {
                        rb = GetComponent<Rigidbody>();
                    }
                    carDamageFire.worldVelocity = -0.1f * rb.velocity;
                    // The fuse counts down only while health stays at 250 or below. It is reset to
                    // 10 only in Explode.
                    timeToExplode -= Time.deltaTime;
                    if (timeToExplode <= 0)
                    {
                        timeToExplode = 0;
                        ExpodeCar();
                    }
                }
                else
                {
                    carDamageFire.emit = false;
                }
            }

            if (health <= 0)
            {
                health = 0;
                // Runs only while this car's controller is enabled and the car camera follows this
                // car. It then sets getOutCar on GameController.
                if (GetComponent<RCC_CarControllerV3>().enabled && GameController.Instance.carCamera.activeSelf)
                {
                    if (GameController.Instance.carCamera.GetComponent<RCC_Camera>().playerCar == transform)
                    {
                        //Desactivate BUTTON
                        GameController.Instance.getOutCar = true;
                    }
                }
                ExpodeCar();
            }
        }
    }
}
