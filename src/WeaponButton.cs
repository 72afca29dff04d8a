using UnityEngine;

/// <summary>
/// One entry of the weapon list; buys its weapon through the list controller.
/// </summary>
public class WeaponButton : MonoBehaviour
{
    public string WeaponName;
    public WeaponListController WeaponListCtrl;

    public void BuyButtonClicked()
    {
        WeaponListCtrl.WeaponSelected(WeaponName);
        WeaponListCtrl.BuySelectedWeapon();
    }
}
