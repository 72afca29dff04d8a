/*
 * Plays the menu scenes through typed host commands and checks the printed scene dump, the active
 * scene and the MainScripts managers. Each test starts from a fresh save. Tests that need a
 * particular save begin once, write PlayerPrefs keys, then restart keeping the file, so the game
 * reads those keys at launch. A button that changes scene needs a wait after it before the new
 * scene is active.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs, played through the host's commands, then the rules they rest on.
/// </summary>
[Collection("game")]
public class MenuTests
{
    /// <summary>
    /// Play, then a one-second wait: right after the click the scene is still MainMenu, and only
    /// the wait completes the switch to WeaponScreen.
    /// </summary>
    static readonly string[] ToWeapons = { "click WeaponsBtn", "wait 1" };
    static readonly string[] ToMissions = { "click WeaponsBtn", "wait 1", "click MissionsBtn", "wait 1" };

    static string Show()
    {
        return Game.Run("show");
    }

    static int Coins()
    {
        return Game.Find<CoinManager>("MainScripts").Coin;
    }

    static WeaponsManager Weapons()
    {
        return Game.Find<WeaponsManager>("MainScripts");
    }

    static int Energy()
    {
        return Game.Find<EnergyManager>("MainScripts").Energy;
    }

    /// <summary>
    /// Restarts the game on a save that a player could have: the given keys written before launch.
    /// </summary>
    static void RestartWith(Action save)
    {
        // The keys go in before Begin so the game reads them at launch. Every caller has already
        // begun once, so the writes land in this process's save file, which keepPrefs leaves in
        // place.
        save();
        Game.Begin(keepPrefs: true);
    }

    // ---- jobs ----

    [Fact]
    public void StartShowsMainMenuWithSavedState()
    {
        Game.Begin();
        string shown = Show();
        Assert.Contains("scene: MainMenu", shown);
        Assert.Contains("text Coins: \"1000\"", shown);
        Assert.Contains("text Diamonds: \"10\"", shown);
        Assert.Contains("slider Energy: 5 [0..5]", shown);
        Assert.Contains("text WeaponsLabel: \"Play\"", shown);
        Assert.DoesNotContain("button BackBtn", shown);
        Assert.Equal("Dragunov SVD", Weapons().SelectedWeapon.Name);
        Assert.Equal("First Blood", Game.Find<LevelsManager>("MainScripts").ActiveMission.Name);
        Assert.Equal("English", LanguageManager.Instance.ActiveLanguage.Name);

        // The exchange is saved at once. After a restart that keeps the file, 2 diamonds at 20
        // coins each give 1000 + 40 = 1040 coins and 10 − 2 = 8 diamonds.
        Game.Run("click StoreBtn", "set DiamondIF 2", "click ExchangeBtn");
        Game.Begin(keepPrefs: true);
        shown = Show();
        Assert.Contains("text Coins: \"1040\"", shown);
        Assert.Contains("text Diamonds: \"8\"", shown);
    }

    [Fact]
    public void MainMenuOpensLinksPopupsAndWeaponScreen()
    {
        Game.Begin();
        string output = Game.Run("click FacebookBtn", "click TwitterBtn", "click MoreGamesBtn");
        Assert.Contains("open url: https://www.facebook.com/", output);
        Assert.Contains("open url: https://twitter.com/", output);
        Assert.Contains("open url: https://play.google.com/store/apps/", output);

        string shown = Game.Run("click SettingsBtn", "show");
        Assert.Contains("slider MusicVolume: 1 [0..1]", shown);
        shown = Game.Run("click SettingsCloseBtn", "click StoreBtn", "show");
        Assert.DoesNotContain("MusicVolume", shown);
        Assert.Contains("input DiamondIF: \"\"", shown);

        // Play asks the phone for the chapter interstitial at once, yet the same dump still shows
        // MainMenu with the store closed. The scene only switches after the wait.
        output = Game.Run("click StoreCloseBtn", "click WeaponsBtn", "show");
        Assert.Contains("android: showChap()", output);
        Assert.Contains("scene: MainMenu", output);
        Assert.DoesNotContain("input DiamondIF", output);
        Game.Run("wait 1");
        Assert.Equal("WeaponScreen", Host.ActiveScene);
    }

    [Fact]
    public void TopBarFollowsManagersAndGivesFreeCoins()
    {
        Game.Begin();
        Assert.DoesNotContain("button BuyEnergyBtn", Game.Run("click EnergyPlusBtn", "show"));

        // EnergyTestBtn takes one point, 5 to 4. The free-coins video prints the phone's two calls
        // but pays nothing by itself.
        string output = Game.Run("click FreeCoinsBtn", "click EnergyTestBtn", "show");
        Assert.Contains("android: showReward()", output);
        Assert.Contains("android: UShowReward(4)", output);
        // The coins come when the phone reports the reward, after the video.
        Assert.Contains("text Coins: \"1000\"", output);
        Assert.Contains("slider Energy: 4 [0..5]", output);
        // Only the phone's onAdClick callback for slot 4 pays the 1000. With energy now below
        // full, the plus button offers BuyEnergyBtn.
        Assert.Contains("text Coins: \"2000\"", Game.Run("send SDKManager onAdClick 4", "show"));
        Assert.Contains("button BuyEnergyBtn", Game.Run("click EnergyPlusBtn", "show"));
    }

    [Fact]
    public void MissionCostsEnergyThatComesBackAfterTenMinutes()
    {
        Game.Begin();
        Game.Run(ToMissions);
        // Starting the mission spends one point, 5 to 4; the test then jumps back to MainMenu
        // without playing.
        Game.Run("click StartBtn", "scene MainMenu", "wait 1");
        string shown = Show();
        Assert.Contains("slider Energy: 4 [0..5]", shown);
        // The refill clock shows ten minutes minus the second just waited, so the pattern accepts
        // 9:5 followed by any digit.
        Assert.Matches("text EnergyTimer: \"9:5\\d\"", shown);

        // 600 s is one whole ten-minute step, so energy is full again and the timer text empties.
        Game.Run("wait 600");
        shown = Show();
        Assert.Contains("slider Energy: 5 [0..5]", shown);
        Assert.Contains("text EnergyTimer: \"\"", shown);
    }

    [Fact]
    public void EnergyRefillCostsFifteenDiamonds()
    {
        Game.Begin();
        // With 10 diamonds the 15-diamond refill cannot be paid. The store opens in place of the
        // popup, and energy stays at 4.
        string shown = Game.Run("click EnergyTestBtn", "click EnergyPlusBtn", "click BuyEnergyBtn", "show");
        Assert.Contains("input DiamondIF", shown);
        Assert.DoesNotContain("BuyEnergyBtn", shown);
        Assert.Equal(4, Energy());

        Assert.Contains("android: showReward()", Game.Run("click StoreCloseBtn", "click EnergyPlusBtn", "click EnergyVideoBtn"));
        Game.Run("send SDKManager onAdClick 4");
        Assert.Equal(2000, Coins());

        // With 20 diamonds the refill goes through: 20 − 15 = 5 diamonds left, and energy is
        // filled to 5.
        RestartWith(() => PlayerPrefs.SetInt("UserDiamond", 20));
        shown = Game.Run("click EnergyPlusBtn", "click BuyEnergyBtn", "show");
        Assert.Contains("slider Energy: 5 [0..5]", shown);
        Assert.Contains("text Diamonds: \"5\"", shown);
        Assert.DoesNotContain("BuyEnergyBtn", shown);
    }

    [Fact]
    public void StoreExchangesDiamondsForTwentyCoinsEach()
    {
        Game.Begin();
        Assert.Contains("text ExchangeCoins: \"60\"", Game.Run("click StoreBtn", "set DiamondIF 3", "show"));
        // Exchanging pays 1000 + 3 × 20 = 1060 coins, leaves 10 − 3 = 7 diamonds and closes the
        // store.
        string shown = Game.Run("click ExchangeBtn", "show");
        Assert.Contains("text Coins: \"1060\"", shown);
        Assert.Contains("text Diamonds: \"7\"", shown);
        Assert.DoesNotContain("DiamondIF", shown);

        // A second exchange reached through the plus button leaves the coins at 1060, and the
        // exchange input is gone afterwards.
        shown = Game.Run("click StorePlusBtn", "click ExchangeBtn", "show");
        Assert.Contains("text Coins: \"1060\"", shown);
        Assert.DoesNotContain("DiamondIF", shown);
    }

    [Fact]
    public void SettingsVolumesAndBloodAreKept()
    {
        Game.Begin();
        // Opening settings also asks for the chapter interstitial. The music slider drives the
        // Theme source and the sound slider drives the Shoot source.
        string output = Game.Run("click SettingsBtn", "set Blood 0", "set MusicVolume 0.3", "set SoundVolume 0.6");
        Assert.Contains("android: showChap()", output);
        Assert.Equal(0.3f, Game.Find<AudioSource>("Theme").volume, 3);
        Assert.Equal(0.6f, Game.Find<AudioSource>("Shoot").volume, 3);
        Assert.False(SettingsManager.IS_BLOOD_ACTIVE);

        Game.Begin(keepPrefs: true);
        string shown = Game.Run("click SettingsBtn", "show");
        Assert.Contains("slider MusicVolume: 0.3 [0..1]", shown);
        Assert.Contains("slider SoundVolume: 0.6 [0..1]", shown);
        Assert.Contains("slider Blood: 0 [0..1]", shown);
        // The restored sound volume also reaches the City source.
        Assert.Equal(0.6f, Game.Find<AudioSource>("City").volume, 3);
        Assert.False(SettingsManager.IS_BLOOD_ACTIVE);
    }

    [Fact]
    public void LanguageChangeRetranslatesAndIsKept()
    {
        Game.Begin();
        Assert.Contains("dropdown Language: 0 English (options: English, 中文)", Game.Run("click SettingsBtn", "show"));
        // Index 1 is the second listed language. It relabels the open settings and the menu behind
        // them at once, and it survives the restart below.
        string shown = Game.Run("set Language 1", "show");
        Assert.Contains("text MusicLabel: \"音乐\"", shown);
        Assert.Contains("text WeaponsLabel: \"开始\"", shown);

        Game.Begin(keepPrefs: true);
        Game.Run(ToMissions);
        shown = Show();
        Assert.Contains("text MissionName: \"第一滴血\"", shown);
        Assert.Contains("text StartLabel: \"开始\"", shown);
    }

    [Fact]
    public void WeaponScreenTurnsWeaponAndStepsThroughSubScreens()
    {
        Game.Begin();
        Game.Run(ToWeapons);
        Assert.Contains("animator BottomMenu at (0, 0, 0) IsOpen", Show());
        // Holding the horizontal axis for half a second turns the weapon model off its zero
        // heading.
        Game.Run("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
        Assert.NotEqual(0f, Game.Find<Transform>("Dragunov SVD(Clone)").rotation.eulerAngles.y);

        // Each sub-screen opens with IsDelayedOpen and clears the bottom menu's IsOpen. BackBtn
        // returns to the bottom menu, which then reopens delayed.
        string shown = Game.Run("click UpgradeBtn", "show");
        Assert.Contains("animator UpgradeMenu at (0, 0, 0) IsDelayedOpen", shown);
        Assert.Contains("animator BottomMenu at (0, 0, 0)\n", shown.Replace("\r", ""));
        shown = Game.Run("click BackBtn", "click ArsenalBtn", "show");
        Assert.Contains("animator BottomMenu at (0, 0, 0)\n", shown.Replace("\r", ""));
        Assert.Contains("animator WeaponList at (0, 0, 0) IsDelayedOpen", shown);
        shown = Game.Run("click BackBtn", "show");
        Assert.Contains("animator BottomMenu at (0, 0, 0) IsDelayedOpen", shown);
        Assert.Equal("WeaponScreen", Host.ActiveScene);

        // Back from the bottom menu leaves for MainMenu after the wait, and the missions path
        // still works from there.
        Game.Run("click BackBtn", "wait 1");
        Assert.Equal("MainMenu", Host.ActiveScene);
        Game.Run(ToMissions);
        Assert.Equal("MissionScreen", Host.ActiveScene);
    }

    [Fact]
    public void ArsenalShowsBuysAndSelectsWeapons()
    {
        Game.Begin();
        Game.Run(ToWeapons);
        string shown = Game.Run("click ArsenalBtn", "click M24Btn", "show");
        Assert.Contains("text WeaponName: \"M24\"", shown);
        Assert.Contains("text Value: \"120\"", shown);
        Assert.Contains("text Text: \"1500\"", shown);

        // 1000 coins are short of the 1500 price, so buying opens the free-coins popup. Its add
        // button credits 1000, making 2000.
        Assert.Contains("text FreeCoinsText", Game.Run("click WeaponBuyBtn", "show"));
        Game.Run("click CoinAddBtn");
        Assert.Equal(2000, Coins());
        // The purchase leaves 2000 − 1500 = 500 coins and selects M24. Clicking its buy button
        // again shows no popup and charges nothing.
        shown = Game.Run("click WeaponBuyBtn", "show");
        Assert.Contains("text Coins: \"500\"", shown);
        Assert.DoesNotContain("WeaponBuyBtn", shown);
        Assert.Equal("M24", Weapons().SelectedWeapon.Name);
        Assert.DoesNotContain("FreeCoinsText", Game.Run("click M24BuyBtn", "show"));
        Assert.Equal(500, Coins());

        // An owned weapon gets SelectBtn, which changes the selection without undoing M24's
        // purchase.
        Assert.Contains("button SelectBtn", Game.Run("click DragunovSVDBtn", "show"));
        Game.Run("click SelectBtn");
        Assert.Equal("Dragunov SVD", Weapons().SelectedWeapon.Name);
        Assert.True(Weapons().GetWeaponWithName("M24").Purchased);
    }

    [Fact]
    public void UpgradeShowsGainAndBuysWithCoins()
    {
        Game.Begin();
        Game.Run(ToWeapons);
        string shown = Game.Run("click UpgradeBtn", "click MuzzleBtn", "show");
        Assert.Contains("text UpgradeValue: \"+20\"", shown);
        Assert.Contains("text Text: \"300\"", shown);
        // Buying the muzzle leaves 1000 − 300 = 700 coins, and reselecting it shows the next
        // level's price of 900.
        shown = Game.Run("click UpgradeBuyBtn", "click MuzzleBtn", "show");
        Assert.Contains("text Coins: \"700\"", shown);
        Assert.Contains("text Value: \"120\"", shown);
        Assert.Contains("text Text: \"900\"", shown);

        // 700 is short of 900, so the free-coins popup opens. Cancel closes it, while the video
        // plus the slot 4 callback raises the coins to 1700.
        Assert.Contains("text FreeCoinsText", Game.Run("click UpgradeBuyBtn", "show"));
        Assert.DoesNotContain("FreeCoinsText", Game.Run("click CoinCancelBtn", "show"));
        Assert.Contains("android: showReward()", Game.Run("click UpgradeBuyBtn", "click CoinVideoBtn", "send SDKManager onAdClick 4"));
        // 1700 − 900 = 800 coins. Afterwards the muzzle button is disabled and the ammo button
        // stays enabled.
        shown = Game.Run("click UpgradeBuyBtn", "show");
        Assert.Contains("text Coins: \"800\"", shown);
        Assert.Contains("button MuzzleBtn (disabled)", shown);
        Assert.Contains("button AmmoBtn\n", shown.Replace("\r", ""));
    }

    [Fact]
    public void MissionScreenBrowsesCitiesMissionsAndGroups()
    {
        Game.Begin();
        Game.Run(ToMissions);
        // The first city opens on mission 1 of 2, with both back buttons disabled at the start of
        // their lists.
        string shown = Show();
        Assert.Contains("text MissionName: \"First Blood\"", shown);
        Assert.Contains("text MissionNumber: \"1/2\"", shown);
        Assert.Contains("button MissionBackBtn (disabled)", shown);
        Assert.Contains("button CityBackBtn (disabled)", shown);

        // The second mission can be browsed, but its Start button is not interactable until the
        // first mission is finished.
        Assert.Contains("StartBtn is not interactable", Game.Run("click MissionNextBtn", "click StartBtn"));
        Assert.Contains("text MissionName: \"Two Faces\"", Show());

        shown = Game.Run("click CityNextBtn", "wait 1", "show");
        Assert.Contains("text CityName: \"未知城市\"", shown);
        Assert.Contains("text Soon: \"Coming soon\"", shown);
        Assert.DoesNotContain("MissionName", shown);

        // Group1Btn jumps to that group's mission. The damage alert offers GoToArsenalBtn, which
        // loads the weapon screen.
        shown = Game.Run("click CityBackBtn", "wait 1", "click Group1Btn", "click DamageAlertBtn", "show");
        Assert.Contains("text MissionName: \"Iron Man\"", shown);
        Assert.Contains("text DamageAlertText", shown);
        Game.Run("click GoToArsenalBtn", "wait 0.1");
        Assert.Equal("WeaponScreen", Host.ActiveScene);

        // BackBtn on the mission screen returns to the weapon screen.
        Game.Run("click MissionsBtn", "wait 1", "click BackBtn", "wait 0.1");
        Assert.Equal("WeaponScreen", Host.ActiveScene);
    }

    [Fact]
    public void StartMissionSpendsEnergyOrSaysThereIsNone()
    {
        Game.Begin();
        // Four test clicks leave 1 energy. Starting the mission spends it, loads PlayScene and
        // leaves 0.
        Game.Run("click EnergyTestBtn", "click EnergyTestBtn", "click EnergyTestBtn", "click EnergyTestBtn");
        Game.Run(ToMissions);
        Game.Run("click StartBtn");
        Assert.Equal("PlayScene", Host.ActiveScene);
        Assert.Equal(0, Energy());

        // Back on the mission screen with no energy, Start only shows the message, and the scene
        // stays the same.
        Game.Run("scene MissionScreen", "wait 0.1");
        string shown = Game.Run("click StartBtn", "show");
        Assert.Contains("text ShowMsg: \"体力不足\"", shown);
        Assert.Equal("MissionScreen", Host.ActiveScene);
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void ExchangeInputIsCappedAtTheBalance()
    {
        Game.Begin();
        // Typing more than the 10 diamonds owned rewrites the field to 10 and previews 10 × 20 =
        // 200 coins.
        string shown = Game.Run("click StoreBtn", "set DiamondIF 50", "show");
        Assert.Contains("input DiamondIF: \"10\"", shown);
        Assert.Contains("text ExchangeCoins: \"200\"", shown);
        // Input below zero is reset to 0: no exchange turns coins back into diamonds.
        shown = Game.Run("set DiamondIF -5", "click ExchangeBtn", "show");
        Assert.Contains("text Coins: \"1000\"", shown);
        Assert.Contains("text Diamonds: \"10\"", shown);
    }

    [Fact]
    public void TimeAwayIsCreditedOnRestartKeepingTheLeftover()
    {
        Game.Begin();
        // Energy 2 with 25 minutes away: two whole ten-minute steps raise it to 4, and the
        // remaining 5 minutes count toward the next step.
        RestartWith(() =>
        {
            PlayerPrefs.SetInt("UserEnergy", 2);
            PlayerPrefs.SetString("PrevDatee", DateTime.Now.AddMinutes(-25).ToString());
        });
        // The timer ticks once a second: five minutes left (the half hour's leftover), minus a tick or two.
        string shown = Game.Run("wait 2", "show");
        Assert.Contains("slider Energy: 4 [0..5]", shown);
        Assert.Matches("text EnergyTimer: \"4:5\\d\"", shown);
    }

    [Fact]
    public void TimeAwayIsCreditedOnResume()
    {
        Game.Begin();
        Game.Run(ToMissions);
        Game.Run("click StartBtn", "scene MainMenu", "pause");
        // While the game is paused, the saved time is moved 11 minutes back. Resuming credits one
        // step, from 4 to 5.
        PlayerPrefs.SetString("PrevDatee", DateTime.Now.AddMinutes(-11).ToString());
        Assert.Contains("slider Energy: 5 [0..5]", Game.Run("resume", "show"));
        // Full again, the refill clock stops: the next mission waits a whole ten minutes.
        Game.Run(ToMissions);
        Game.Run("click StartBtn", "scene MainMenu", "wait 1");
        Assert.Matches("text EnergyTimer: \"9:5\\d\"", Show());
    }

    [Fact]
    public void FinishedMissionsSurviveLanguageChangeAndPickTheNextOne()
    {
        Game.Begin();
        // LevelSaveData nests Cities, MissionGroups and one completion flag per mission. Here only
        // the first mission of the first group is done.
        RestartWith(() => PlayerPrefs.SetString("LevelSaveData",
            "{\"Cities\":[{\"MissionGroups\":[{\"Missions\":[true,false]},{\"Missions\":[false]}]},{\"MissionGroups\":[{\"Missions\":[false]}]}]}"));
        Game.Run("click SettingsBtn", "set Language 1", "click SettingsCloseBtn");
        Game.Run(ToMissions);
        string shown = Show();
        // After the language switch rereads the levels, the screen opens on the first unfinished
        // mission with Start enabled. Stepping back shows the finished mission as completed.
        Assert.Contains("text MissionName: \"两面人\"", shown);
        Assert.Contains("button StartBtn\n", shown.Replace("\r", ""));
        shown = Game.Run("click MissionBackBtn", "show");
        Assert.Contains("text Completed: \"已完成\"", shown);
        Assert.Contains("text Reward: \"100\"", shown);
    }

    [Fact]
    public void FinishedCityOpensTheNextCity()
    {
        Game.Begin();
        // Every mission of the first city is done, so the screen opens on the second city with its
        // only mission active.
        RestartWith(() => PlayerPrefs.SetString("LevelSaveData",
            "{\"Cities\":[{\"MissionGroups\":[{\"Missions\":[true,true]},{\"Missions\":[true]}]},{\"MissionGroups\":[{\"Missions\":[false]}]}]}"));
        Game.Run(ToMissions);
        Assert.Contains("text CityName: \"未知城市\"", Show());
        Assert.Equal("Last Call", Game.Find<LevelsManager>("MainScripts").ActiveMission.Name);
    }
}
