/*
 * Handles the two buttons of a damage alert popup: one loads the WeaponScreen scene, the other
 * destroys the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DamageAlertPopupScript : MonoBehaviour
{
    public void GoToArsenal()
    {
        SceneManager.LoadScene("WeaponScreen");
    }

    public void DisposePopup()
    {
        Destroy(gameObject);
    }
}
