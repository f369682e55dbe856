/// <summary>
/// The job MissionManager starts.
/// </summary>
public enum Mission
{
    taxi,
    police,
    truck,
    firefighter,
    ambulance
}
