/*
 * Main menu buttons: settings and store popups, social and store pages opened in the browser, ad
 * requests through SDKManager, and the move to the weapon screen. Start opens the bottom menu
 * animation, which the weapon screen button closes before the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public Animator BottomMenuAC;
    public GameObject SettingsPopup;
    public GameObject StorePopup;
    public GameObject BackBtn;

    void Start()
    {
        BottomMenuAC.SetBool("IsOpen", true);
        BackBtn.SetActive(false);
    }

    public void OpenSettingsPopup()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
        Instantiate(SettingsPopup);
    }

    public void RemoveCoinTest()
    {
        // Subtracts one from the energy on the MainScripts object.
        GameObject.FindGameObjectWithTag("MainScripts").GetComponent<EnergyManager>().Energy -= 1;
    }

    public void OpenStorePopup()
    {
        Instantiate(StorePopup);
    }

    /// <summary>
    /// Calls showChap on the current Android activity through the Unity player class, requests an
    /// ad, then starts closing the bottom menu.
    /// </summary>
    public void WeaponScreenBtnClicked()
    {
        // Android-only call into the current activity.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            currentActivity.Call("showChap");
        }
        SDKManager.GetInstance().AdShowRequest_Unity(2,2,"");
        BottomMenuAC.SetBool("IsOpen", false);
        // The half-second wait lets the closing animation play before the scene is replaced.
        StartCoroutine(GoToWeaponScreen(.5f));
    }

    IEnumerator GoToWeaponScreen(float time)
    {
        yield return new WaitForSeconds(time);

        SceneManager.LoadScene("WeaponScreen");
    }

    public void Facebook()
    {
        Application.OpenURL("https://www.facebook.com/");
    }

    public void Twitter()
    {
        Application.OpenURL("https://twitter.com/");
    }

    public void MoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/");
    }

    public void WatchVideoClicked()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 4, "");
    }
}
