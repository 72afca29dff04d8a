/*
 * Keeps the blood setting in a static flag, loaded from PlayerPrefs key "bloodactive" (default on)
 * and written back as 1 or 0.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public static bool IS_BLOOD_ACTIVE;

    private void Awake()
    {
        IS_BLOOD_ACTIVE = PlayerPrefs.GetInt("bloodactive", 1) == 1;
    }

    public static void SetBloodStatus(bool isActive)
    {       
        // Calls showChap on the current Android activity first; the using blocks dispose both Java
        // handles.
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            currentActivity.Call("showChap");
        }

        PlayerPrefs.SetInt("bloodactive", (isActive ? 1 : 0));
        IS_BLOOD_ACTIVE = isActive;
    }
}
