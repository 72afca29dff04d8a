/// <summary>
/// Kinds of interstitial ad that SDKManager can ask the Android activity to show.
/// </summary>
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL
}
