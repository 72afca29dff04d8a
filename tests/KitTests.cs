using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Gamestrap;
using Xunit;

/// <summary>
/// The ads bridge through the stand-in phone activity, and the two kits' example scenes.
/// </summary>
[Collection("game")]
public class KitTests
{
    static int Count(string output, string text)
    {
        return output.Split('\n').Count(l => l.Trim() == text);
    }

    /// <summary>The colours that `show` lists for the graphic's vertices, one "r,g,b" each.</summary>
    static string[] Vertices(string output, string name)
    {
        string line = output.Split('\n').Last(l => l.StartsWith("vertices " + name + ": "));
        return line.Substring(("vertices " + name + ": ").Length).Trim().Split(';');
    }

    [Fact]
    public void AdsBridgeShowsBannerInterstitialsAndRewardsAndAnswersThePhone()
    {
        Game.Begin();
        CoinManager coins = Game.Find<CoinManager>("MainScripts");

        // The banner is refreshed every 30 s of play, counted from the Splash scene.
        Assert.Equal(0, Count(Game.Run("wait 29"), "android: UShowBanner()"));
        Assert.Equal(1, Count(Game.Run("wait 1"), "android: UShowBanner()"));
        Assert.Equal(1, Count(Game.Run("wait 30"), "android: UShowBanner()"));

        // The settings interstitial (type 2) only logs its id: no call reaches the phone.
        Assert.DoesNotContain("android:", Game.Run("click SettingsBtn", "click SettingsCloseBtn"));

        // Rewarded video from the menu and from the top bar: the phone's two calls, and no coins yet.
        foreach (string button in new[] { "WatchVideoBtn", "FreeCoinsBtn" })
        {
            string video = Game.Run("click " + button);
            Assert.Equal(new[] { "android: showReward()", "android: UShowReward(4)" }, video.Trim().Split('\n').Select(l => l.Trim()));
            Assert.Equal(1000, coins.Coin);
        }

        // The phone's callbacks: the reward (slot 4) pays 1000, other slots nothing.
        Game.Run("send SDKManager onAdClick 4");
        Assert.Equal(2000, coins.Coin);
        Assert.Equal("", Game.Run("send SDKManager onAdClick 3").Trim());
        Assert.Equal(2000, coins.Coin);
        Assert.Contains("text Coins: \"2000\"", Game.Run("show"));

        // Only "4_1" shows the reward toast.
        Assert.Equal("android: showToast(看完视频，获得1000金币)", Game.Run("send SDKManager onShowMsg 4_1").Trim());
        Assert.Equal("", Game.Run("send SDKManager onShowMsg 4_0", "send SDKManager onShowMsg 4", "send SDKManager onShowMsg 4_1_x").Trim());

        // The play button asks the phone once for its chapter interstitial.
        Assert.Equal(1, Count(Game.Run("click WeaponsBtn", "wait 1"), "android: showChap()"));
        Assert.Equal("WeaponScreen", Host.ActiveScene);
    }

    [Fact]
    public void BackKeyQuitsThroughThePhoneWithAdsAndDirectlyWithout()
    {
        Game.Begin();
        Assert.Contains("android: UQuitGame(activity)", Game.Run("back"));
        Assert.True(Host.QuitRequested);

        Game.Begin();
        Game.Find<SDKManager>("SDKManager").m_SDKType = SDKType.NORMAL;
        Assert.False(Host.QuitRequested);
        Assert.DoesNotContain("UQuitGame", Game.Run("back"));
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void GamestrapKitPausesColoursShadowsAndGoesToTheMenu()
    {
        Game.Begin();
        string shown = Game.Run("scene Gamestrap", "show");
        Image icon = Game.Find<Image>("PauseToggle");
        Assert.Equal("off", icon.sprite.name);

        Assert.Contains("animator PausePanel at (0, 0, 0) Visible", Game.Run("set PauseToggle true", "show"));
        Assert.Equal("on", icon.sprite.name);
        string closed = Game.Run("set PauseToggle false", "show");
        Assert.Contains("animator PausePanel at (0, 0, 0)\n", closed.Replace("\r", ""));
        Assert.Equal("off", icon.sprite.name);

        // The gradient: top colour (red) on vertices 1 to 3 of the quad, bottom colour (blue) on 0, 4, 5.
        string red = "1.00,0.00,0.00", blue = "0.00,0.00,1.00";
        Assert.Equal(new[] { blue, red, red, red, blue, blue }, Vertices(shown, "GradientImage"));
        // On a text it runs from the top of the line (red) down to its bottom (blue): "Hi" is two quads.
        GradientEffect textGradient = new GameObject("GradientText", typeof(Text), typeof(GradientEffect)).GetComponent<GradientEffect>();
        textGradient.GetComponent<Text>().text = "Hi";
        textGradient.top = Color.red;
        textGradient.bottom = Color.blue;
        string[] character = { red, red, blue, red, blue, blue };
        Assert.Equal(character.Concat(character), Vertices(Game.Run("show"), "GradientText"));

        // The shadow: "Hi" is 12 vertices, drawn twice, first in the shadow's black.
        string[] text = Vertices(shown, "ShadowText");
        Assert.Equal(24, text.Length);
        Assert.All(text.Take(12), c => Assert.Equal("0.00,0.00,0.00", c));
        Assert.All(text.Skip(12), c => Assert.Equal("1.00,1.00,1.00", c));

        Assert.StartsWith("scene: MainMenu", Game.Run("click TransitionBtn", "show").Trim());
        Assert.Equal("MainMenu", Host.ActiveScene);
    }

    [Fact]
    public void NavMeshKitWalksTheAgentThroughThePortalsToTheTap()
    {
        Game.Begin();
        Game.Run("scene NavMesh", "show");
        Animator animator = Game.Find<Animator>("Agent");

        // The screen point right of the centre hits the ground at (10.26, 0, 0).
        Game.Run("tap 1440 540", "show");
        Vector3 pointer = Game.Find<Transform>("Pointer(Clone)").position;
        Assert.Equal(10.26f, pointer.x, 2);
        Assert.Equal(0f, pointer.z, 2);

        // First leg: from (-5, 0, -5) towards the portal entry at (0, 0, -5), at 3.5 units a second.
        Assert.Contains("animator Agent at (-1.38, 0, -5)", Game.Run("wait 1", "show"));
        Assert.Equal(3.5f, animator.GetFloat("Speed"), 3);
        // The agent turns at once to face its way, so the desired direction stays straight ahead.
        Assert.Equal(0f, animator.GetFloat("Direction"), 3);

        // Second leg: out of the exit at (5, 0, 0), on to the pointer, where it stops.
        Assert.Contains("animator Agent at (7.1, 0, 0)", Game.Run("wait 1", "show"));
        Assert.Contains("animator Agent at (10.26, 0, 0)", Game.Run("wait 2", "show"));
        Assert.Equal(0f, animator.GetFloat("Speed"));
    }
}
