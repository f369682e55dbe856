/*
 * A UI bar that starts full each time it is enabled and shrinks to nothing in 10 seconds. When
 * empty, it fails the taxi mission and hides its parent.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour
{
    private RectTransform bar;
    // Use this for initialization
    void Start()
    {
        bar = GetComponent<RectTransform>();
    }
    void OnEnable()
    {
        bar = GetComponent<RectTransform>();
        bar.localScale = Vector3.one;
    }
    // Update is called once per frame
    void Update()
    {
        // At 0.1 of width per second, a full bar of scale 1 reaches 0 after 10 s. Clamp01 lets it
        // land exactly on 0 for the check below.
        bar.localScale = new Vector3(Mathf.Clamp01((bar.localScale.x) - Time.deltaTime * 0.1f), bar.localScale.y, bar.localScale.z);
        if (bar.localScale.x == 0f)
        {
            FindObjectOfType<MissionTaxi>().MissionFailed();
            // Hiding the parent deactivates this bar too, which stops Update, so MissionFailed is
            // called once per countdown.
            bar.parent.gameObject.SetActive(false);
        }
    }
}
