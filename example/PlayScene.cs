using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The shooting level: the player's post, cameras and HUD, and the prefabs it loads (levels, citizen,
/// flying bullet, blood, clip icon). Every post looks along +z of its level from 1.5 m up; the crowd
/// walks on the ray 30° to the right (the look limit), clear of the targets' line of fire.
/// </summary>
public static partial class Scenes
{
    const string BloodPath = "Effects/Blood", IconPath = "UI/BulletIcon";

    static void RegisterPlay()
    {
        Host.RegisterPrefab("Citizen/tall-l", CitizenPrefab);
        Host.RegisterPrefab("Bullet", () => { GameObject b = Obj("Bullet"); Obj("Model", b); return b; });
        Host.RegisterPrefab(BloodPath, () => Obj("Blood"));
        Host.RegisterPrefab(IconPath, () => { GameObject i = Ui("BulletIcon", null); Add<Image>(i); return i; });
        // First Blood: the dealer waits 30 m ahead, then walks away and runs off to the left.
        Host.RegisterPrefab("Levels/0/0/0", () => Level(0f, l => Target(l, 0,
            Step(l, Enums.Action.Spawn, 0, 30), Step(l, Enums.Action.Wait, 0, 30, 12f),
            Step(l, Enums.Action.Walk, 0, 40), Step(l, Enums.Action.Run, -15, 45))));
        // Two Faces: two bosses in one line; the near one may not die while he speaks.
        Host.RegisterPrefab("Levels/0/0/1", () => Level(0f, l =>
        {
            Target(l, 0, Step(l, Enums.Action.Spawn, 0, 30), Step(l, Enums.Action.Wait, 0, 30, 12f, false),
                Step(l, Enums.Action.Walk, 0, 40), Step(l, Enums.Action.Run, -15, 45));
            Target(l, 1, Step(l, Enums.Action.Spawn, 0, 33), Step(l, Enums.Action.Wait, 0, 33, 20f),
                Step(l, Enums.Action.Walk, 5, 40), Step(l, Enums.Action.Run, 15, 45));
        }));
        // Iron Man: armoured, so it takes two shots; it flees straight away from the post, which faces west.
        Host.RegisterPrefab("Levels/0/1/0", () => Level(270f, l => Target(l, 2,
            Step(l, Enums.Action.Spawn, 0, 30), Step(l, Enums.Action.Wait, 0, 30, 12f),
            Step(l, Enums.Action.Walk, 0, 40), Step(l, Enums.Action.Run, 0, 70))));
        // Last Call: the post faces east.
        Host.RegisterPrefab("Levels/1/0/0", () => Level(90f, l => Target(l, 3,
            Step(l, Enums.Action.Spawn, 0, 25), Step(l, Enums.Action.Wait, 0, 25, 8f),
            Step(l, Enums.Action.Run, -20, 35))));
        Host.RegisterScene("PlayScene", BuildPlay);
    }

    /// <summary>
    /// A townsperson: a simple box on PossibleTarget picks candidates, the posed body (a 1.9 m tall
    /// mesh on Shootable) takes the exact hit.
    /// </summary>
    static GameObject CitizenPrefab()
    {
        GameObject go = Obj("tall-l", null, "Citizen");
        go.layer = LayerMask.NameToLayer("PossibleTarget");
        Citizen citizen = Add<Citizen>(go);
        Add<NavMeshAgent>(go);
        Add<Animator>(go);
        BoxCollider box = Add<BoxCollider>(go);
        box.center = new Vector3(0f, 0.9f, 0f);
        box.size = new Vector3(0.6f, 1.8f, 0.6f);
        GameObject body = Obj("Body", go);
        body.layer = LayerMask.NameToLayer("Shootable");
        SkinnedMeshRenderer skin = citizen.SMR = Add<SkinnedMeshRenderer>(body);
        skin.sharedMesh = new Mesh();
        skin.sharedMesh.bounds = new Bounds(new Vector3(0f, 0.95f, 0f), new Vector3(0.5f, 1.9f, 0.4f));
        Add<MeshCollider>(body).enabled = false;
        Add<MeshColliderUpdate>(body).enabled = false;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A level turned by yaw: the post, the crowd's points and whatever targets fill adds.
    /// </summary>
    static GameObject Level(float yaw, Action<GameObject> fill)
    {
        GameObject level = Obj("Level");
        GameObject post = Obj("PlayerPos", level, "PlayerPos");
        post.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        PlayerLookLimit limit = Add<PlayerLookLimit>(post);
        limit.left = 30;
        limit.right = 30;
        limit.up = 10;
        limit.down = 10;
        CrowdPoint(level, "InitialS", 25f);
        CrowdPoint(level, "Spawn", 40f);
        CrowdPoint(level, "Spawn", 60f);
        fill(level);
        // Turned last: Obj parents keeping world poses, so children made under a turned root would not turn.
        level.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        return level;
    }

    static void CrowdPoint(GameObject level, string tag, float distance)
    {
        Obj(tag, level, tag).transform.localPosition = new Vector3(distance * 0.5f, 0f, distance * 0.8660254f);
    }

    static void Target(GameObject level, int material, params GameObject[] route)
    {
        TargetScript target = Add<TargetScript>(Obj("TargetData", level, "TargetData"));
        target.MaterialIndex = material;
        target.Route = route;
    }

    static GameObject Step(GameObject level, Enums.Action type, float x, float z, float time = 0f, bool canDie = true)
    {
        GameObject marker = Obj(type.ToString(), level);
        marker.transform.localPosition = new Vector3(x, 0f, z);
        TargetActionData data = Add<TargetActionData>(marker);
        data.Type = type;
        data.Time = time;
        data.CanDie = canDie;
        return marker;
    }

    static void BuildPlay()
    {
        GameObject player = Obj("Player", null, "Player");
        PlayerLook look = Add<PlayerLook>(player);
        PlayerAnimations animations = Add<PlayerAnimations>(player);
        Add<Camera>(Obj("MainCamera", player, "MainCamera")).fieldOfView = 60f;
        Add<Camera>(Obj("ZoomCam", player, "ZoomCam")).fieldOfView = 60f;
        GameObject holder = Obj("WeaponHolder", player);
        foreach (string name in WeaponNames())
        {
            GameObject model = Obj(name, holder, "Weapon");
            Add<WeaponStability>(model);
            model.SetActive(false);
        }
        // The barrel hangs on the player, not the swaying model, so the shot goes where the view looks.
        PlayerShooting shooting = Add<PlayerShooting>(Obj("Barrel", player, "WeaponBarrel"));
        shooting.PlayerAnimController = animations;
        shooting.Bullet = Prefab(IconPath);
        shooting.Blood = Prefab(BloodPath);

        GameObject targetCam = Obj("TargetCam", null, "TargetCam");
        Add<Camera>(targetCam).fieldOfView = 60f;
        Add<TargetCamScript>(targetCam);
        Add<Camera>(Obj("BulletCam", null, "BulletCam")).fieldOfView = 60f;
        CreateBullet bullet = Add<CreateBullet>(Obj("BulletScript", null, "BulletScript"));
        GameController game = Add<GameController>(Obj("GameController"));
        game.Materials = new Material[6];
        for (int i = 0; i < game.Materials.Length; i++)
        {
            game.Materials[i] = new Material();
            game.Materials[i].name = "Cloth" + i;
        }

        PlayScreenController screen = Add<PlayScreenController>(Obj("PlayScreenController", null, "PlayScreenController"));
        look.PlayScreenCtrl = shooting.PlayScreenCtrl = bullet.PlayScreenCtrl = screen;
        GameObject canvas = Ui("PlayCanvas", null);
        Add<Canvas>(canvas);
        screen.Fade = Ui("Fade", canvas);
        screen.ZoomImage = Ui("ZoomImage", canvas);
        screen.ZoomImage.SetActive(false);
        Slider zoom = screen.ZoomSlider = look.ZoomSlider = Bar("ZoomSlider", canvas, 1f, WeaponsManager.Instance.SelectedWeapon.MaxZoom, 1f);
        zoom.onValueChanged.AddListener(v => screen.UpdateZoom());
        zoom.gameObject.SetActive(false);
        GameObject hud = screen.BulletBaseContainer = Ui("BulletBaseContainer", canvas);
        shooting.BulletHolder = Ui("BulletHolder", hud);
        Btn("ShootBtn", hud, screen.AttemptShoot);
        Btn("PauseBtn", hud, screen.PauseMenu);
        hud.SetActive(false);
        screen.InfoButton = Btn("InfoBtn", canvas, null).gameObject;
        screen.InfoButton.SetActive(false);
        screen.BackBtn = Btn("BackBtn", canvas, null, "Back").gameObject;

        GameObject info = screen.InfoPanel = Ui("InfoPanel", canvas);
        BeforeGameInfoHud brief = Add<BeforeGameInfoHud>(info);
        brief.MainHeader = Label("MissionName", info);
        brief.SumText = Label("MissionGoal", info);
        brief.DescriptionText = Label("MissionDescription", info);
        screen.InfoPanelPlayButtonText = Btn("PlayBtn", info, screen.StartGame, "Play").GetComponentInChildren<Text>();

        // Both end panels start active so their Awake reads the mission before it is won; Start hides them.
        GameObject won = screen.SucceedPanel = EndPanel("SucceedPanel", canvas, screen, "Success");
        SuccessHud success = Add<SuccessHud>(won);
        success.SuccessMessage = Label("SuccessMessage", won);
        success.RewardText = Label("Reward", won);
        success.HeadShotRewardText = Label("HeadShotReward", won);
        success.TotalRewardText = Label("TotalReward", won);
        GameObject lost = screen.FailedPanel = EndPanel("FailedPanel", canvas, screen, "Failed");
        FailHud fail = Add<FailHud>(lost);
        fail.FailMessage = Label("FailMessage", lost);
        fail.FailReasonText = Label("FailReason", lost);
        Add<ShowMsg>(Label("ShowMsg", canvas).gameObject);
    }

    static GameObject EndPanel(string name, GameObject canvas, PlayScreenController screen, string word)
    {
        GameObject panel = Ui(name, canvas);
        Label(name + "Title", panel, word);
        Btn("WeaponsBtn", panel, screen.GoToWeaponsScreen, "Weapons");
        Btn("MissionsBtn", panel, screen.GoToMissionsScreen, "Missions");
        Btn("RestartBtn", panel, screen.RestartMissions, "Restart");
        return panel;
    }
}
