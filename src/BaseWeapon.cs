/*
 * Serializable weapon record with a shop price and currency, base stats that Weapon's properties
 * build upgrades on, and a purchase flag.
 */
using UnityEngine;

[System.Serializable]
public class BaseWeapon
{
    public string Name;
    public int Price;
    public Enums.CoinType PriceType;
    public int BaseDamage;
    public int BaseRange;
    public int BaseStability;
    public int BaseMaxZoom;
    public int BaseClipSize;
    public float BaseReloadTime;
    public bool Purchased;
    
}
