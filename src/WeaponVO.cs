using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon has no [Serializable] attribute and its dictionaries are not handled by JsonUtility, so
/// upgrades and levels are filled in by hand after parsing.
/// </summary>
public class Weapon
{
    public string Name;
    public int Price;
    public Enums.CoinType PriceType;
    public int BaseDamage;
    public int BaseClipSize;
    public float BaseReloadTime;
    public float BaseStability;
    public int BaseRange;
    public int BaseMaxZoom;
    public Dictionary<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> WeaponUpgrades;

    public Dictionary<Enums.Upgrade, int> UpgradeLevels;
    public bool Purchased;

    /// <summary>
    /// Damage returns only BaseDamage. Upgrade levels do not change it.
    /// </summary>
    public int Damage
    {
        get { return BaseDamage; }
    }
}

[System.Serializable]
public class WeaponUpgrade
{
    public string Name;
    public Enums.Upgrade Type;
    public int Level;
    public int Price;
    public Enums.CoinType PriceType;
    public int Damage;
    public int ClipSize;
    public float ReloadTime;
    public float Stability;
    public int Range;
    public int MaxZoom;

    public bool Purchased;
}

/// <summary>
/// Mirrors one saved weapon entry. The field names must match the Upgrade names written by
/// CreateWeaponDataJson.
/// </summary>
[System.Serializable]
public class UpgradeLevelParseHelper
{
    public int Ammo;
    public int Muzzle;
    public int Body;
    public int Grip;
    public int Scope;
    public int Clip;
    public string Name;

    public bool Purchased;
}
