using UnityEngine;

/// <summary>
/// Enums to be used to categorize cases.
/// </summary>
public partial class Enums
{
    /// <summary>
    /// Types of Buttons
    /// </summary>
    public enum ButtonType { Weapon, Category,BackArrow, Replay, Settings, Options, Earn, NextCity, PreviousCity,StartMission }


    /// <summary>
    /// Values are serialized as their integer positions, so reordering this enum changes which
    /// upgrade the level JSON means.
    /// </summary>
    public enum Upgrade
    {
        Damage,
        Ammo,
        ReloadTime,
        Muzzle,
        RateOfFire,
        Body,
        Stability,
        Grip,
        Range,
        Scope,
        MaxZoom,
        Clip
    }
    public enum HealthType
    {
        Min,
        Max
    }
    public enum TimeType
    {
        Min,
        Max
    }
}
