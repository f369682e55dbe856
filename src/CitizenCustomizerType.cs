using UnityEngine;

public class CitizenCustomizerType : MonoBehaviour
{

    public GameObject[] people;

    // Use this for initialization
    void OnEnable()
    {
        foreach (GameObject person in people)
        {
            person.SetActive(false);
        }
        // Exactly one random variant is visible each time the citizen is enabled from the pool.
        people[Random.Range(0, people.Length)].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
