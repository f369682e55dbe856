/*
 * Strobes a light mesh and its lens effect in a two-period cycle. The first period flashes, the
 * second stays dark.
 */
using UnityEngine;

public class AmbulanceBlink : MonoBehaviour
{
    public float periodOffset;
    public float period = 0.5f;
    public GameObject lensFX;

    private MeshRenderer mr;
    private float time = 0, time2 = 0;

    // Use this for initialization
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
        // periodOffset shifts where this light starts in its cycle, so lights with different
        // offsets blink out of step.
        time += periodOffset;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time < period)
        {
            // Within the flashing period, time2 is on for 10% of a period and off until 20%, then
            // starts again. With period 0.5 the light is on for 0.05 s and off for 0.05 s,
            // repeated for 0.5 s, then dark for 0.5 s.
            time2 += Time.deltaTime;
            if (time2 < period * 0.1f)
            {
                mr.enabled = true;
                lensFX.SetActive(true);
            }
            else if (time2 > period * 0.2f)
            {
                time2 = 0;
            }
            else 
            {
                mr.enabled = false;
                lensFX.SetActive(false);
            }
        }
        else if (time > period * 2)
        {
            time = 0;
        }
        else
        {
            mr.enabled = false;
            lensFX.SetActive(false);
        }
    }
}
