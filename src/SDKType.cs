/// <summary>
/// Which SDK build the game runs as: AD shows ads through the Android activity, NORMAL shows none.
/// </summary>
public enum SDKType
{
    NORMAL,
    AD
}
