using UnityEngine;

public class Enums
{
    /// <summary>
    /// Used as keys for a weapon's upgrade levels and upgrade tables.
    /// </summary>
    public enum Upgrade
    {
        Muzzle,
        Ammo,
        Body,
        Grip,
        Scope,
        Clip
    }

    public enum Action
    {
        Spawn,
        Walk,
        Run,
        Wait,
        Speak
    }

    public enum CoinType
    {
        Gold,
        Diamond
    }

    public enum Screen
    {
        Splash,
        MainMenu,
        Weapon,
        WeaponUpgrade,
        WeaponBuy,
        Mission,
        Game    
    }

    public enum GameOverType
    {
        Escaped,
        Timing,
        CitizenDead
    }

    /// <summary>
    /// Matching ignores case; a string that names no member of T throws.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)System.Enum.Parse(typeof(T), value, true);
    }
}
