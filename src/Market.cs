/// <summary>
/// The store the build is made for.
/// </summary>
public enum Market
{
    GooglePlay,
    Amazon,
    AppStore
}
