/*
 * Holds one upgrade level's stat bonuses, which Weapon adds onto base values.
 */
using UnityEngine;

[System.Serializable]
public class BaseWaponUpgrade
{
    public int Damage;
    public int Range;
    public int Stability;
    public int MaxZoom;
    public int ClipSize;
    public float ReloadTime;
}
