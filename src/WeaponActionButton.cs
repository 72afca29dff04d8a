using UnityEngine;


/// <summary>
/// This Button Script is used to specify the Action that will be operated when Button is clicked.
/// </summary>
public class WeaponActionButton : MonoBehaviour
{
    /// <summary>
    /// Weapon Button Script
    /// </summary>
    private WeaponButton weaponButton;

    // Start is called before the first frame update
    void Start()
    {
        weaponButton = gameObject.GetComponent<WeaponButton>();
    }

    /// <summary>
    /// Expects a WeaponButton on the same GameObject. Without one, the call throws.
    /// </summary>
    public void BuyWeapon()
    {
        weaponButton.BuyButtonClicked();
    }
}
