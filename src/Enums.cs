/*
 * Groups the game's enumerations for actions, currency, screens and game-over reasons, plus a
 * helper that converts a name string to an enum value.
 */
using UnityEngine;

public partial class Enums
{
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
        Game,
        Cities,
        Weapons,
        Settings,
        About,
        PlayScreen,
        Preparation
    }

    public enum GameOverType
    {
        Escaped,
        Timing,
        CitizenDead,
        None,
        MissionFailed
    }

    /// <summary>
    /// Matching ignores case, so "diamond" yields CoinType.Diamond; a name matching no member makes
    /// Enum.Parse throw.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)System.Enum.Parse(typeof(T), value, true);
    }
}
