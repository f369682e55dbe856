/*
 * Calls AdsManager.ShowAds for its location each time its countdown runs out, then restarts the
 * countdown. AdsManager's own cooldown can still refuse the call.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour
{
    public bool showImmediate;
    public float delayImmediate = 5;
    public float timeToShowAds;
    private float initTimeToShowAds;
    public Location loc;
    // Use this for initialization
    void Start()
    {
        // The full interval is saved before showImmediate shortens only the first wait. Example:
        // timeToShowAds 60 and delayImmediate 5 give calls at 5 s, then about every 60 s.
        initTimeToShowAds = timeToShowAds;
        if (showImmediate)
        {
            timeToShowAds = delayImmediate;
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeToShowAds -= Time.deltaTime;
        if(timeToShowAds < 0)
        {
            ShowAds();
            timeToShowAds = initTimeToShowAds;
        }
    }

    public void ShowAds()
    {
        if(AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(loc);
        }
    }
}
