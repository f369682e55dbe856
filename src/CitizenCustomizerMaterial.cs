using UnityEngine;

public class CitizenCustomizerMaterial : MonoBehaviour
{
    public Material[] mats;
    // Use this for initialization
    void OnEnable()
    {
        Material[] materials = GetComponent<SkinnedMeshRenderer>().materials;
        for (int i = 0; i < materials.Length; i++)
        {
            // Each material slot gets an independent random pick, so one citizen can mix
            // materials; throws if mats is empty.
            materials[i] = mats[Random.Range(0, mats.Length)];
        }
        GetComponent<SkinnedMeshRenderer>().materials = materials;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
