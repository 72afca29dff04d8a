using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shooting level, played through the host's commands, then the rules they rest on.
/// Every post stands 1.5 m up looking along +z; targets stand 30 m ahead, the crowd walks on the ray
/// 30° to the right (the look limit).
/// </summary>
[Collection("game")]
public class PlayTests
{
    const string FirstMissionDone = "{\"Cities\":[{\"MissionGroups\":[{\"Missions\":[true,false]},{\"Missions\":[false]}]},{\"MissionGroups\":[{\"Missions\":[false]}]}]}";

    /// <summary>
    /// A fresh game, or one whose save has the given energy and the first mission done.
    /// </summary>
    static void Begin(int energy = 5, bool firstDone = false)
    {
        Game.Begin();
        if (energy != 5 || firstDone)
        {
            PlayerPrefs.SetInt("UserEnergy", energy);
            if (firstDone)
            {
                PlayerPrefs.SetString("LevelSaveData", FirstMissionDone);
            }
            Game.Begin(keepPrefs: true);
        }
    }

    /// <summary>
    /// Main menu, weapon screen, missions, then the start button of the mission shown (or of a group).
    /// </summary>
    static string Enter(string group = null)
    {
        var lines = new List<string> { "click WeaponsBtn", "wait 1", "click MissionsBtn", "wait 1" };
        if (group != null)
        {
            lines.Add("click " + group);
        }
        lines.Add("click StartBtn");
        lines.Add("wait 0.1");
        return Game.Run(lines.ToArray()) + Game.Run("show");
    }

    static List<Citizen> Tagged(string tag)
    {
        return Host.SceneObjects.Where(o => o.tag == tag).Select(o => o.GetComponent<Citizen>()).ToList();
    }

    static int LitIcons()
    {
        return Host.SceneObjects.Where(o => o.name == "BulletIcon(Clone)").Count(o => o.GetComponent<Image>().color.a == 1f);
    }

    static PlayScreenController Screen()
    {
        return Game.Find<PlayScreenController>("PlayScreenController");
    }

    static int Coins()
    {
        return Game.Find<CoinManager>("MainScripts").Coin;
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);
    }

    // ---- jobs ----

    [Fact]
    public void LevelPlacesPlayerCrowdAndTargetsAndRunsTheHud()
    {
        Game.Begin();
        string shown = Enter();
        Assert.Equal("PlayScene", Host.ActiveScene);
        Assert.Contains("text MissionName: \"First Blood\"", shown);
        Assert.Contains("text MissionGoal: \"Shoot the dealer.\"", shown);
        Assert.Contains("text MissionDescription: \"A dealer waits on the square.\"", shown);
        Transform player = Game.Find<PlayerLook>("Player").transform;
        Near(new Vector3(0f, 1.5f, 0f), player.position);
        Citizen target = Tagged("Target").Single();
        Near(new Vector3(0f, 0f, 30f), target.transform.position);
        Citizen walker = Tagged("Citizen").Single();

        // Time freezes 2.5 s after loading until Play is pressed; the pause menu freezes it again.
        Game.Run("wait 3");
        Assert.Equal(0f, Time.timeScale);
        Game.Run("click PlayBtn", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Resume", Game.Find<Text>("PlayLabel").text);
        Vector3 before = walker.transform.position;
        shown = Game.Run("click PauseBtn", "wait 1", "show");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button PlayBtn", shown);
        Assert.DoesNotContain("ShootBtn", shown);
        Near(before, walker.transform.position, 0.03f);
        Game.Run("click PlayBtn");
        Assert.Equal(1f, Time.timeScale);

        Game.Run("set ZoomSlider 4", "wait 1");
        Camera zoom = Game.Find<Camera>("ZoomCam");
        Assert.True(zoom.enabled);
        Assert.False(Game.Find<Camera>("MainCamera").enabled);
        Assert.InRange(zoom.fieldOfView, 20f, 20.5f);
        Game.Run("set ZoomSlider 1", "axis Horizontal 1", "wait 3", "axis Horizontal 0");
        Assert.True(Game.Find<Camera>("MainCamera").enabled);
        Assert.InRange(player.rotation.eulerAngles.y, 29.9f, 30.01f);

        // After its 12 s wait the target walks away, the target camera 2.3 m ahead of it, 1 m up.
        Game.Run("wait 9");
        Assert.True(target.GetComponent<Animator>().GetBool("Walk"));
        Assert.InRange(target.transform.position.z, 31f, 39f);
        Near(target.transform.TransformPoint(0f, 1f, 2.3f), Game.Find<Camera>("TargetCam").transform.position, 0.1f);

        // The first citizen walks on to a spawn point and disappears there.
        Vector3 last = walker.transform.position;
        for (int i = 0; i < 300 && walker != null; i++)
        {
            last = walker.transform.position;
            Game.Run("wait 0.1");
        }
        Assert.True(walker == null);
        Assert.True(Vector3.Distance(last, new Vector3(20f, 0f, 34.64f)) < 0.3f || Vector3.Distance(last, new Vector3(30f, 0f, 51.96f)) < 0.3f, "vanished at " + last);
    }

    [Fact]
    public void ShotHitsNearestBodyEmptiesClipAndScattersEveryone()
    {
        Begin(firstDone: true);
        Assert.Contains("text MissionName: \"Two Faces\"", Enter());
        List<Citizen> targets = Tagged("Target").OrderBy(t => t.transform.position.z).ToList();
        Game.Run("click PlayBtn", "wait 0.5", "click ShootBtn", "click ShootBtn");
        Assert.True(targets[0].IsDead);
        Assert.False(targets[1].IsDead);
        Assert.Contains(Host.SceneObjects, o => o.name == "Blood(Clone)" && o.transform.parent == targets[0].transform);
        Assert.Equal(4, LitIcons());
        Assert.All(Tagged("Citizen"), c => Assert.True(c.GetComponent<Animator>().GetBool("Escape")));

        // Looking up, four more shots empty the clip; the reload refills it (one round per 0.4 s).
        Game.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Game.Run("click ShootBtn", "wait 0.4", "click ShootBtn", "wait 0.4", "click ShootBtn", "wait 0.4", "click ShootBtn");
        Assert.Equal(0, LitIcons());
        Assert.True(Screen().IsReloading);
        Game.Run("wait 2.5");
        Assert.Equal(5, LitIcons());
        Assert.False(Screen().IsReloading);

        // The far target ran for the end of its route and is gone there.
        Assert.True(targets[1].GetComponent<Animator>().GetBool("Escape"));
        Game.Run("wait 3");
        Assert.True(targets[1] == null);
    }

    [Fact]
    public void LastTargetDownPlaysBulletCamPaysOnceAndOffersRestart()
    {
        Begin(energy: 2);
        Game.Run("click SettingsBtn", "set Blood 0", "click SettingsCloseBtn");
        Enter();
        Game.Run("click PlayBtn", "set ZoomSlider 4", "axis Vertical 1", "axis Vertical 0", "wait 3");
        // A citizen passes just behind the target: the shot clips his box but misses his body.
        Transform walker = Tagged("Citizen").First().transform;
        walker.position = new Vector3(0.28f, 0f, 31f);
        walker.rotation = Quaternion.identity;
        Game.Run("click ShootBtn", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Find<Camera>("BulletCam").enabled);
        Assert.False(Game.Find<Camera>("ZoomCam").enabled || Game.Find<Camera>("MainCamera").enabled);
        Assert.DoesNotContain(Host.SceneObjects, o => o.name == "Blood(Clone)");
        Assert.Equal(1000, Coins());

        string shown = Game.Run("wait 8", "show");
        Assert.Equal(1f, Time.timeScale);
        // The bullet flew at the target's body: its camera stopped following a little short of it.
        Assert.InRange(Game.Find<Camera>("BulletCam").transform.position.z, 27f, 28f);
        Assert.Equal(1525, Coins());
        Assert.Contains("text HeadShotReward: \"25\"", shown);
        Assert.Contains("text TotalReward: \"525\"", shown);
        Assert.Contains("[true,false]", PlayerPrefs.GetString("LevelSaveData"));

        // Replaying a finished mission pays the replay reward; with no energy left restart only says so.
        Game.Run("click RestartBtn", "wait 0.1", "click PlayBtn", "wait 0.5", "click ShootBtn", "wait 10");
        Assert.Equal(1625, Coins());
        Assert.Contains("text TotalReward: \"100\"", Game.Run("show"));
        shown = Game.Run("click RestartBtn", "show");
        Assert.Contains("text ShowMsg: \"体力不足\"", shown);
        Assert.Equal(0, Game.Find<EnergyManager>("MainScripts").Energy);
        Game.Run("click WeaponsBtn", "wait 0.1");
        Assert.Equal("WeaponScreen", Host.ActiveScene);

        // A language change reparses the levels over the save just written: the win stays.
        Game.Run("click SettingsBtn", "set Language 1");
        Assert.True(Game.Find<LevelsManager>("MainScripts").Cities[0].MissionGroups[0].Missions[0].Completed);
    }

    [Fact]
    public void EachLossShowsItsReasonThreeSecondsLater()
    {
        Begin(firstDone: true);
        Enter();
        Game.Run("click PlayBtn", "axis Horizontal 1", "wait 2.5", "axis Horizontal 0", "click ShootBtn", "wait 2.9");
        Assert.DoesNotContain("FailReason", Game.Run("show"));
        Assert.Contains("text FailReason: \"You shot a citizen\"", Game.Run("wait 0.2", "show"));

        Game.Run("click RestartBtn", "wait 0.1", "click PlayBtn", "axis Vertical 1", "wait 0.5", "axis Vertical 0", "click ShootBtn", "wait 9");
        Assert.Contains("text FailReason: \"The target escaped\"", Game.Run("show"));

        // The near boss is shot while he still speaks (a step where he may not die).
        Game.Run("click RestartBtn", "wait 0.1", "click PlayBtn", "wait 0.5", "click ShootBtn", "wait 3.1");
        Assert.Contains("text FailReason: \"Wrong timing\"", Game.Run("show"));
        Game.Run("click MissionsBtn", "wait 0.1");
        Assert.Equal("MissionScreen", Host.ActiveScene);
    }

    // ---- rules ----

    [Fact]
    public void ArmouredTargetSurvivesOneShotAndFallsToTheSecond()
    {
        Game.Begin();
        string shown = Enter("Group1Btn");
        Assert.Contains("text MissionName: \"Iron Man\"", shown);
        // This post faces west: the player takes its heading.
        Assert.InRange(Game.Find<PlayerLook>("Player").transform.rotation.eulerAngles.y, 269.9f, 270.1f);
        Citizen target = Tagged("Target").Single();
        Game.Run("click PlayBtn", "wait 0.5", "click ShootBtn");
        Assert.False(target.IsDead);
        Assert.Equal(50, target.Health);
        Mesh baked = target.GetComponentInChildren<MeshCollider>().sharedMesh;
        Game.Run("wait 0.3", "click ShootBtn");
        Assert.True(target.IsDead);
        // Each shot rebakes the posed body into the same mesh, not a new one.
        Assert.NotNull(baked);
        Assert.Same(baked, target.GetComponentInChildren<MeshCollider>().sharedMesh);
        Assert.Equal(0f, Time.timeScale);
        // Without the target shown, the info button is up and the target camera off.
        Assert.True(Game.Find<Button>("InfoBtn").gameObject.activeSelf);
        Assert.False(Game.Find<Camera>("TargetCam").enabled);
    }

    [Fact]
    public void TargetStartledLateInItsWaitRunsAllTheWayToTheExit()
    {
        Game.Begin();
        Enter();
        Citizen target = Tagged("Target").Single();
        // A miss over his head 11 s into his 12 s wait: he runs for the exit, 21 m off (some 6 s).
        Game.Run("click PlayBtn", "axis Vertical 1", "wait 0.5", "axis Vertical 0", "wait 10.5", "click ShootBtn", "wait 2");
        Assert.True(target != null);
        Assert.True(target.GetComponent<Animator>().GetBool("Escape"));
        Assert.InRange(target.transform.position.z, 33f, 40f);
        Assert.DoesNotContain("FailReason", Game.Run("wait 4.5", "show"));
        Assert.True(target == null);
        Assert.Contains("text FailReason: \"The target escaped\"", Game.Run("wait 3", "show"));
    }

    [Fact]
    public void WeaponSwaysLessTheSteadierItIs()
    {
        Game.Begin();
        PlayerPrefs.SetString("UserUpgrades", "{\"Weapons\":[{\"Name\":\"M24\",\"Purchased\":true}]}");
        PlayerPrefs.SetString("SelectedWeaponName", "M24");
        Game.Begin(keepPrefs: true);
        Enter();
        Game.Run("click PlayBtn");
        // Stability 30 is 1.5 times the base 20, so the side sway peaks at 1 / 1.5 degrees.
        Transform model = Game.Find<WeaponStability>("M24").transform;
        float peak = 0f;
        for (int i = 0; i < 120; i++)
        {
            Game.Run("wait 0.02");
            float x = model.localRotation.eulerAngles.x;
            peak = System.Math.Max(peak, System.Math.Abs(x > 180f ? x - 360f : x));
        }
        Assert.InRange(peak, 0.6f, 0.67f);
    }
}
