/// <summary>
/// Where an interstitial is asked for; AdsManager has a switch for each.
/// </summary>
public enum Location
{
    MainMenu,
    Garage,
    Loading,
    Pause,
    MissionEnd,
    InGame
}
