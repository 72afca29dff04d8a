/*
 * One purchasable upgrade level: type, level number and price, plus inherited bonuses.
 */
using UnityEngine;

[System.Serializable]
public partial class WeaponUpgrade : BaseWaponUpgrade
{
    public Enums.Upgrade Type;
    public int Level;
    public int Price;
}
