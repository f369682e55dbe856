/// <summary>
/// Ad networks in the order AdsManager rotates through them.
/// </summary>
public enum Ads
{
    UnityAds,
    AdColony,
    Chartboost
}
