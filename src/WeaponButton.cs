using UnityEngine;

/// <summary>
/// One entry of the weapon list; buys its weapon through the list controller, unless it is owned.
/// </summary>
public class WeaponButton : MonoBehaviour
{
    public string WeaponName;
    public WeaponListController WeaponListCtrl;

    public void BuyButtonClicked()
    {
        WeaponListCtrl.WeaponSelected(WeaponName);
        if (!WeaponsManager.Instance.GetWeaponWithName(WeaponName).Purchased)
        {
            WeaponListCtrl.BuySelectedWeapon();
        }
    }
}
