/*
 * Bridges Unity to the Android activity: each bridge method gets the current activity from the
 * UnityPlayer class and calls a named Java method on it, and the UInit* setup calls also pass that
 * activity as their first argument. Awake stores the component as the shared instance, keeps it
 * across scene loads and sets the static Hide flag when the SDK type is not AD or the platform is
 * not Android. Once Hide is set, the bridge methods return early with false or do nothing, and no
 * shown code clears it. Start then reads the channel and registers the ad slots that channel uses,
 * starting a delayed banner for channels that have one. Each frame, Update can count down to a
 * repeated banner and turn the Escape key into a quit, while onAdClick and onShowMsg handle the
 * reward slot "4".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the component on the scene object; GetInstance hands it out.
    /// </summary>
    static SDKManager instance;

    /// <summary>
    /// Any value other than AD makes Awake set Hide. NORMAL also makes the Escape quit use
    /// Application.Quit instead of the native quit.
    /// </summary>
    [SerializeField]
    public SDKType m_SDKType;
    /// <summary>
    /// When true, Update checks for the Escape key each frame and routes it to Quit_UnityByType.
    /// </summary>
    [SerializeField] bool UpdateToQuit;
    /// <summary>
    /// Interval in seconds between periodic banner requests; m_time is reset to this after each
    /// request.
    /// </summary>
    [SerializeField] float UpdateShowBannerTime;
    /// <summary>
    /// Countdown toward the next periodic banner, lowered by UpdateShowBanner each frame.
    /// </summary>
    [SerializeField] float m_time;
    /// <summary>
    /// When true, Update drives UpdateShowBanner every frame.
    /// </summary>
    [SerializeField] bool IsUpdateShowBanner;

    /// <summary>
    /// Static, so it holds for every instance and caller; once Awake sets it to true, no shown code
    /// sets it back.
    /// </summary>
    static bool Hide;
    /// <summary>
    /// Channel name read in Start; Quit_UnityByType compares it to choose how to quit.
    /// </summary>
    public static string channel;


    /// <summary>
    /// Slot data for the oppo channel: Start reads m_Data[0] to m_Data[2], so that branch needs at
    /// least three entries.
    /// </summary>
    [SerializeField] AD_Data Multiple_ADdata;


    /// <summary>
    /// Returns the instance Awake stored, creating one only when none has been assigned yet.
    /// </summary>
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();
        }
        return instance;
    }
    void Awake()
    {
        instance = this;
        // A fixed name keeps the object findable by name, whatever it was called in the scene.
        this.gameObject.name = "SDKManager";
        // The object survives scene loads, so the banner countdown and the registered ad state
        // carry across scenes.
        DontDestroyOnLoad(this.gameObject);
        // Either check alone sets Hide: an AD build running in the editor is hidden, and so is a
        // non-AD build on Android.
        if (m_SDKType != SDKType.AD)
        {
            Hide = true;
        }
        if (Application.platform != RuntimePlatform.Android)
        {
            Hide = true;
        }
        // Priming with the full interval means the first periodic banner fires one interval after
        // Awake, not on the first frame.
        m_time = UpdateShowBannerTime;
    }
    // Update is called once per frame
    void Update()
    {
        if (IsUpdateShowBanner)
        {
            UpdateShowBanner();
        }
        if (UpdateToQuit)
        {
            // GetKeyDown is true only on the frame the key goes down, so holding Escape triggers
            // one quit request.
            if (Input.GetKeyDown(KeyCode.Escape))
            {

                Quit_UnityByType();

            }
        }
    }
    void Start()
    {
        // Returning here skips every Java call, including the channel lookup, so channel stays
        // null whenever Hide is set.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // The channel is read once. The branches below compare exact strings, so any other
            // value registers no slots at all.
            channel = GetChanel();
            // oppo registers three multi-id native interstitial slots on params 1 to 3 from the
            // serialized data, then a reward slot on param 4.
            if (channel == "oppo")
            {
                UInitMultipleNativeInterstitialAd(Multiple_ADdata.m_Data[0].ADID, Multiple_ADdata.m_Data[0].OPENID, 1, 2);
                UInitMultipleNativeInterstitialAd(Multiple_ADdata.m_Data[1].ADID, Multiple_ADdata.m_Data[1].OPENID, 2, 2);
                UInitMultipleNativeInterstitialAd(Multiple_ADdata.m_Data[2].ADID, Multiple_ADdata.m_Data[2].OPENID, 3, 2);
                UInitReward("YOUR_OPPO_REWARD_AD_ID", "961", 4, 2);
            }
            else if (channel == "vivo")
            {
                // vivo registers the banner first and starts its 1.5 second delayed show, then one
                // ordinary and one native interstitial and a reward on param 4.
                UInitBanner("YOUR_VIVO_BANNER_AD_ID", "1968", 1, 2);
                StartCoroutine(ShowBanner(1.5f));
                UInitInterstitialAd("YOUR_VIVO_INTERSTITIAL_AD_ID", "1965", 2, 2);
                UInitNativeInterstitialAd("YOUR_VIVO_NATIVE_AD_ID", "3422", 3, 2);
                UInitReward("YOUR_VIVO_REWARD_AD_ID", "1967", 4, 2);
            }
            else if (channel == "瞬玩")
            {
                // Both mixed channels share one layout: a banner, three ordinary interstitials on
                // params 1 to 3 and a reward on 4, differing only in the open ids.
                UInitBanner("mix_0", "2396", 1, 300);
                StartCoroutine(ShowBanner(1.5f));
                UInitInterstitialAd("mix_1", "986", 1, 2);
                UInitInterstitialAd("mix_2", "987", 2, 2);
                UInitInterstitialAd("mix_3", "988", 3, 2);
                UInitReward("mix_4", "989", 4, 2);
            }
            else if (channel == "易用汇")
            {
                // Same layout as the 瞬玩 branch, with its own open ids.
                UInitBanner("mix_0", "2402", 1, 300);
                StartCoroutine(ShowBanner(1.5f));
                UInitInterstitialAd("mix_1", "2397", 1, 2);
                UInitInterstitialAd("mix_2", "2398", 2, 2);
                UInitInterstitialAd("mix_3", "2399", 3, 2);
                UInitReward("mix_4", "2400", 4, 2);
            }

        }
    }

    public string GetChanel()
    {
        if (Hide)
        {
            return "";
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return "";
        }
    }
    /// <summary>
    /// Asks the native isInterstitialAdHide for one slot param. With Hide set, it answers false
    /// without any Java call.
    /// </summary>
    public bool InterstitialAdHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            return currentActivity.Call<bool>("isInterstitialAdHide", param);
        }
    }
    /// <summary>
    /// Unlike InterstitialAdHide, this variant also answers false when the activity lookup yields
    /// null.
    /// </summary>
    public bool InterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity == null)
            {
                return false;
            }

            return currentActivity.Call<bool>("isInterstitialAdHide2", adId, param);
        }
    }
    //原生插屏
    public bool isNativeInterstitialAdHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            return currentActivity.Call<bool>("isNativeInterstitialAdHide", param);
        }
    }
    /// <summary>
    /// Native counterpart keyed by ad id as well as param; false when Hide is set.
    /// </summary>
    public bool isNativeInterstitialAdHide2(string adId, int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            return currentActivity.Call<bool>("isNativeInterstitialAdHide2", adId, param);
        }
    }
    /// <summary>
    /// Reward query for one slot param. It returns false when Hide is set, so callers cannot tell
    /// that case from a native false.
    /// </summary>
    public bool isRewardHide(int param)
    {
        if (Hide)
        {
            return false;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            return currentActivity.Call<bool>("isRewardHide", param);
        }
    }
    /// <summary>
    /// Registers an ordinary interstitial slot. The activity is both the receiver and the first
    /// argument, as in every UInit* call here.
    /// </summary>
    private void UInitInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitInterstitialAd", currentActivity, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// Calls the native UInitInterstitialAd2 with the same argument order as UInitInterstitialAd.
    /// </summary>
    private void UInitInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitInterstitialAd2", currentActivity, adId, openId, param, limit);
        }
    }
    //初始化原生插屏广告 
    private void UInitNativeInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitNativeInterstitialAd", currentActivity, adId, openId, param, limit);
        }
    }
    private void UInitNativeInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitNativeInterstitialAd2", currentActivity, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// adId is an array here, passed to Java as one argument; Start fills it from Multiple_ADdata.
    /// </summary>
    private void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitMultipleNativeInterstitialAd", currentActivity, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// Sends only the ad id, without the activity, to initInterstitialAd2_Over.
    /// </summary>
    private void initInterstitialAd2_Over(string adId)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("initInterstitialAd2_Over", adId);
        }
    }

    /// <summary>
    /// Registers a reward slot; every channel branch in Start uses param 4 for it.
    /// </summary>
    private void UInitReward(string adId, string openId, int param, int limit)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitReward", currentActivity, adId, openId, param, limit);
        }
    }
    //banner
    private void UInitBanner(string adId, string openId, int gravity, int limit)
    {
        // The third argument goes across as gravity. Start passes 1, with a limit of 2 for vivo
        // and 300 for the mixed channels.
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("UInitBanner", currentActivity, adId, openId, gravity, limit);
        }
    }

    /// <summary>
    /// Skips the call if the activity lookup yields null.
    /// </summary>
    private void UJump2Market()
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity != null)
            {
                currentActivity.Call("UJump2Market");
            }
        }
    }

    /// <summary>
    /// Maps each ADType to its native show method. The *_2 types also send ADID, and any other
    /// value falls to the empty default and shows nothing.
    /// </summary>
    private void ShowinitInterstitialAd(ADType AD_TYPE, int Parm, string ADID = "")
    {

        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity != null)
            {
                switch (AD_TYPE)
                {
                    case ADType.NORMAL_1:
                        {
                            currentActivity.Call("UShowInterstitialAd", Parm);
                        }
                        break;
                    case ADType.NORMAL_2:
                        {
                            currentActivity.Call("UShowInterstitialAd2", ADID, Parm);
                        }
                        break;
                    case ADType.NATIVE_1:
                        {
                            currentActivity.Call("UShowNativeInterstitialAd", Parm);
                        }
                        break;
                    case ADType.NATIVE_2:
                        {
                            currentActivity.Call("UShowNativeInterstitialAd2", ADID, Parm);
                        }
                        break;

                    case ADType.NATIVE_MUL:
                        {
                            currentActivity.Call("UShowMultipleNativeInterstitialAd", Parm);
                        }
                        break;
                    default:
                        {

                        }
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Type picks the request: 1 shows the banner, 2 goes to SwitchAdID, 3 runs the reward show
    /// with ID as its param, and anything else is logged. The first log line comes before the Hide
    /// check, so it prints even when nothing is sent.
    /// </summary>
    public void AdShowRequest_Unity(ushort Type, int ID = 0, string AD_ID = "")
    {
        print("AdShowRequest_Unity");
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity != null)
            {
                if (Type == 1)
                {
                    currentActivity.Call("UShowBanner");
                }
                else if (Type == 2)
                {
                    SwitchAdID(ID, AD_ID);
                }
                else if (Type == 3)
                {
                    // The 1000 coins are not added here: onAdClick adds them when the phone reports
                    // the reward, after the viewing.
                    // Two native methods run for the reward: showReward, then UShowReward with
                    // the reward param.
                    currentActivity.Call("showReward");
                    currentActivity.Call("UShowReward", ID);
                }
                else
                {
                    print("=========>>>>>>AdTypeUnknown" + Type);
                }
            }
        }
    }

    void SwitchAdID(int ID, string AD_ID = "")
    {
        print("SwitchAdID_ID=" + ID + "_ADID=" + AD_ID);
        if (Hide)
        {
            return;
        }
    }

    /// <summary>
    /// Shows a native toast; returns quietly when Hide is set or no activity is found.
    /// </summary>
    private void showToast(string msg)
    {
        if (Hide)
        {
            return;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity == null)
            {
                return;
            }
            currentActivity.Call("showToast", msg);
        }
    }

    /// <summary>
    /// A coroutine lets Start request the banner after a delay, e.g. 1.5 seconds after registering
    /// it, instead of in the same frame.
    /// </summary>
    public IEnumerator ShowBanner(float time)
    {
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(1);
    }

    /// <summary>
    /// Update calls this every frame while IsUpdateShowBanner is set. Example: with an
    /// interval of 30, m_time drops by deltaTime each frame. Once it reaches 0 or below, the banner
    /// is shown and m_time goes back to 30. Any overshoot below 0 is dropped.
    /// </summary>
    public void UpdateShowBanner()
    {
        m_time -= Time.deltaTime;
        if (m_time <= 0)
        {
            AdShowRequest_Unity(1);
            m_time = UpdateShowBannerTime;
        }
    }

    /// <summary>
    /// Calls the native UQuitGame with the activity and does not check Hide; Quit_UnityByType sends
    /// hidden runs to Application.Quit before reaching this.
    /// </summary>
    public void Quit_Unity()
    {
        print("SDKQuit");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity != null)
            {
                currentActivity.Call("UQuitGame", currentActivity);
            }
        }
    }

    /// <summary>
    /// The 瞬玩 and 易用汇 channels, the NORMAL SDK type, and any run with Hide set, quit Unity
    /// directly. Everything else quits through the native UQuitGame.
    /// </summary>
    public void Quit_UnityByType()
    {
        // Example: with Hide set, Start never assigns channel, so it is null here. Neither compare
        // matches, and the Hide test below quits through Application.Quit.
        if (channel == "瞬玩" || channel == "易用汇")
        {
            Application.Quit();
            return;
        }
        if (m_SDKType == SDKType.NORMAL || Hide)
        {
            Application.Quit();
            return;
        }
        Quit_Unity();

    }

    /// <summary>
    /// The ready, close, show and failed callbacks accept their argument and do nothing.
    /// </summary>
    void onAdReady(System.Object obj)
    {

    }

    void onAdClose(System.Object obj)
    {

    }

    void onAdShow(System.Object obj)
    {

    }

    void onAdFailed(System.Object obj)
    {

    }

    /// <summary>
    /// Only a string argument can match a case. Another type makes parm null, so no case matches
    /// and nothing happens. Of all the cases, only "4" acts, adding 1000 coins.
    /// </summary>
    void onAdClick(System.Object obj)
    {
        print("onAdClick===" + obj);
        if (obj == null) return;
        var parm = obj as string;
        switch (parm)
        {
            case "1":
                break;

            case "2": break;
            case "3": break;
            case "4":
                {

                    // A CoinManager must exist in the scene, or coin is null and the next line
                    // throws.
                    CoinManager coin = FindObjectOfType<CoinManager>();
                    coin.Coin = coin.Coin + 1000;
                }
                break;
            case "5": break;
            case "6": break;
            case "7": break;
            case "8": break;
            case "9": break;
            case "10": break;
        }
    }

    void onShowMsg(System.Object obj)
    {
        print("onShowMsg===" + obj);
        if (obj == null) return;
        // Expects text of the form slot_flag. For example, "4_1" splits into "4" and "1" and
        // passes both checks, while "4_0", "4" or "4_1_2" return early.
        var parts = (obj as string).Split('_');
        if (parts.Length != 2) return;
        if (parts[1] != "1") return;
        var parm = parts[0];
        switch (parm)
        {
            case "1":
                break;

            case "2": break;
            case "3": break;
            case "4":
                {

                    // The toast says 1000 coins were earned, the amount added in onAdClick.
                    showToast("看完视频，获得1000金币");
                }
                break;
            case "5": break;
            case "6": break;
            case "7": break;
            case "8": break;
            case "9": break;
            case "10": break;
        }
    }
}
