/*
 * Weapon data whose stats are computed on every read. Each stat starts from its BaseWeapon value
 * and adds bonuses from WeaponUpgrades (upgrade type, then level, then WeaponUpgrade). It counts
 * every level at or below the weapon's current level for that type in UpgradeLevels. Each property
 * adds its own stat field from every entry of every type, so a Damage-type upgrade carrying a
 * Range value also raises Range.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Weapon : BaseWeapon
{
    /// <summary>
    /// Current level per upgrade type; it needs a key for every type in WeaponUpgrades, or the stat
    /// getters throw KeyNotFoundException.
    /// </summary>
    public Dictionary<Enums.Upgrade,int> UpgradeLevels;
    
    #region Weapon Properties

    /// <summary>
    /// Example: Damage-type entries at levels 1, 2 and 3 giving 5, 3 and 4, with UpgradeLevels at
    /// 2, yield BaseDamage + 5 + 3; level 0 adds nothing.
    /// </summary>
    public int Damage
    {
        get
        {
            int val = BaseDamage;
            foreach(KeyValuePair<Enums.Upgrade,Dictionary<int,WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach(var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.Damage : 0;
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Same cumulative sum, over each entry's Range field.
    /// </summary>
    public int Range
    {
        get
        {
            int val = BaseRange;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach (var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.Range : 0;
                }
            }
            return val;
        }
    }

    public int Stability
    {
        get
        {
             int val = BaseStability;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach (var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.Stability : 0;
                }
            }
            return val;
        }
    }
    
    public int MaxZoom
    {
        get
        {
             int val = BaseMaxZoom;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach (var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.MaxZoom : 0;
                }
            }
            return val;
        }
    }
    
    public int ClipSize
    {
        get
        {
             int val = BaseClipSize;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach (var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.ClipSize : 0;
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Summed the same way as a float, so entries' ReloadTime values add directly to
    /// BaseReloadTime.
    /// </summary>
    public float ReloadTime
    {
        get
        {
             float val = BaseReloadTime;
            foreach (KeyValuePair<Enums.Upgrade, Dictionary<int, WeaponUpgrade>> p in WeaponUpgrades)
            {
                foreach (var v in p.Value)
                {
                    val += UpgradeLevels[p.Key] >= v.Key ? v.Value.ReloadTime : 0;
                }
            }
            return val;
        }
    }
    #endregion

    #region Weapon upgrade properties

    /// <summary>
    /// Maps upgrade type, then level number, to the WeaponUpgrade holding that level's bonuses.
    /// </summary>
    [SerializeField]
    public Dictionary<Enums.Upgrade,Dictionary<int,WeaponUpgrade>> WeaponUpgrades;

    #endregion
}
