/*
 * Adds purchase state to the partial WeaponUpgrade and defines the serializable record JsonUtility
 * fills from one saved weapon entry.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class WeaponUpgrade
{
    public string Name;
    public Enums.CoinType PriceType;

    public bool Purchased;
}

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
