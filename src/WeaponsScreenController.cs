/*
 * Runs the weapon screen. It spawns a rotatable model of the selected weapon, drives the bottom,
 * upgrade and weapon-list menus through Animator bools, and eases the camera toward an upgrade
 * part or back. The Open methods and BackClicked move ScreenManager.ActiveScreen between Weapon,
 * WeaponUpgrade and WeaponBuy. BackClicked branches on that state, and Update uses it to lock
 * rotation. Scene loads wait 0.5 s after the menu is told to close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeaponsScreenController : MonoBehaviour
{
    private GameObject SelectedWeapon;

    public Animator BottomMenuAC;
    public Animator UpgradeMenuAC;
    public Animator WeaponListAC;
    public GameObject SettingsPopup;
    public GameObject StorePopup;

    public GameObject Camera;
    public WeaponStatHudController StatController;

    public Button BuyUpgradeBtn;
    public Button BuyWeaponBtn;
    public Button ChangeWeaponBtn;

    private float weaponTargetAngle;
    private Vector3 tempVector;

    private Vector3 TargetPos = new Vector3(0, 0, -1000);
    /// <summary>
    /// This rotation is used only while an upgrade part is targeted. Otherwise Update aims for zero
    /// rotation.
    /// </summary>
    private Vector3 TargetRot = new Vector3(25, 0, 0);
    private float CameraMoveSmooth = 3;

    private ScreenManager ScreenMngr;
    private WeaponsManager WeaponsMngr;
    /// <summary>
    /// Camera tween state. SetCameraTarget and RemoveCameraTarget record the camera's current pose
    /// and the time, and Update blends from that pose.
    /// </summary>
    private bool IsThereCameraTarget = false;
    private float CamTargetTime = 0f;
    private Vector3 StartPos;
    private Quaternion StartRot;

    // Start is called before the first frame update
    void Start()
    {
        ScreenMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<ScreenManager>();
        WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();
        ScreenMngr.ActiveScreen = Enums.Screen.Weapon;


        // The prefab is loaded from Resources under WeaponScreenWeapons by the weapon's name, so
        // each weapon needs a prefab with a matching name there.
        SelectedWeapon = Instantiate(Resources.Load("WeaponScreenWeapons/" + WeaponsMngr.SelectedWeapon.Name)) as GameObject;

        BottomMenuAC.SetBool("IsOpen", true);

        // CamTargetTime is still 0 here, so the first tween is timed from startup. The camera
        // jumps to the default pose once Time.time is past 0.6.
        StartPos = Camera.transform.position;
        StartRot = Camera.transform.rotation;




    }

    public void UpdateWeaponObj(string name)
    {
        // The old model's rotation is carried over, so swapping weapons keeps the current view
        // angle.
        Quaternion rot = SelectedWeapon.transform.rotation;
        Destroy(SelectedWeapon);
        SelectedWeapon = Instantiate(Resources.Load("WeaponScreenWeapons/" + name)) as GameObject;
        SelectedWeapon.transform.rotation = rot;

        StatController.UpdateWeaponData(name);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Horizontal") != 0)
        {
            weaponTargetAngle += Input.GetAxis("Horizontal") * 200 * Time.deltaTime;
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;

                // A 10-pixel drag in a 0.02 s frame lowers the angle by 10 × 30 × 0.02 = 6
                // degrees.
                weaponTargetAngle -= touchDeltaPosition.x * 30 * Time.deltaTime;
            }
        }

        if (ScreenMngr.ActiveScreen == Enums.Screen.WeaponUpgrade)
        {
            // In the upgrade view the target is forced to 0 every frame, so input has no lasting
            // effect and the model eases back to zero yaw.
            weaponTargetAngle = 0;
        }

        SelectedWeapon.transform.rotation = Quaternion.Lerp(SelectedWeapon.transform.rotation, Quaternion.AngleAxis(weaponTargetAngle, Vector3.up), Time.deltaTime * 3);



        if (IsThereCameraTarget)
        {
            // t is the elapsed time divided by 0.6, and Lerp clamps it, so the move ends after 0.6
            // s. For example, 0.3 s in gives t = 0.5, halfway from the recorded pose.
            float t = (Time.time - CamTargetTime) * 1 / 0.6f;
            Camera.transform.rotation = Quaternion.Lerp(StartRot, Quaternion.Euler(TargetRot), t);
            Camera.transform.position = Vector3.Lerp(StartPos, TargetPos, t);
        }
        else
        {
            float t = (Time.time - CamTargetTime) * 1 / 0.6f;
            Camera.transform.rotation = Quaternion.Lerp(StartRot, Quaternion.Euler(Vector3.zero), t);
            Camera.transform.position = Vector3.Lerp(StartPos, TargetPos, t);
        }
    }

    public void SetCameraTarget(Enums.Upgrade target)
    {
        StartPos = Camera.transform.position;
        StartRot = Camera.transform.rotation;

        // The weapon prefab needs a child named exactly as the enum value. Otherwise Find returns
        // null and this line throws. The camera then sits at a fixed offset from that part.
        TargetPos = SelectedWeapon.transform.Find(target.ToString()).transform.position + new Vector3(-40, 110, -200);
        IsThereCameraTarget = true;
        CamTargetTime = Time.time;
    }

    public void RemoveCameraTarget()
    {
        StartPos = Camera.transform.position;
        StartRot = Camera.transform.rotation;
        IsThereCameraTarget = false;
        TargetPos = new Vector3(0, 0, -1000);
        CamTargetTime = Time.time;
    }

    public void OpenUpgradeScreen()
    {
        BottomMenuAC.SetBool("IsOpen", false);
        BottomMenuAC.SetBool("IsDelayedOpen", false);
        UpgradeMenuAC.SetBool("IsDelayedOpen", true);

        ScreenMngr.ActiveScreen = Enums.Screen.WeaponUpgrade;
    }

    public void OpenWeaponBuyScreen()
    {
        BottomMenuAC.SetBool("IsOpen", false);
        BottomMenuAC.SetBool("IsDelayedOpen", false);
        WeaponListAC.SetBool("IsDelayedOpen", true);

        ScreenMngr.ActiveScreen = Enums.Screen.WeaponBuy;
    }

    public void OpenSettingsPopup()
    {
        Instantiate(SettingsPopup);
    }

    public void OpenStorePopup()
    {
        Instantiate(StorePopup);
    }

    public void GoToMissionScreen()
    {
        // The ad request is sent first. The mission scene loads 0.5 s later through the coroutine.
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
        BottomMenuAC.SetBool("IsOpen", false);
        BottomMenuAC.SetBool("IsDelayedOpen", false);

        StartCoroutine(GoToMissionScreen(0.5f));
    }

    public void BackClicked()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(2, 2, "");
        switch (ScreenMngr.ActiveScreen)
        {
            case Enums.Screen.Weapon:
                BottomMenuAC.SetBool("IsOpen", false);
                BottomMenuAC.SetBool("IsDelayedOpen", false);
                StartCoroutine(GoToMainMenu(0.5f));

                break;

            // Leaving the upgrade view restores the base stats, hides the buy button and sends the
            // camera back toward the default pose.
            case Enums.Screen.WeaponUpgrade:
                BottomMenuAC.SetBool("IsDelayedOpen", true);
                UpgradeMenuAC.SetBool("IsDelayedOpen", false);
                UpgradeMenuAC.SetBool("IsOpen", false);

                StatController.ResetWeaponData();

                ScreenMngr.ActiveScreen = Enums.Screen.Weapon;
                BuyUpgradeBtn.gameObject.SetActive(false);

                RemoveCameraTarget();

                break;

            case Enums.Screen.WeaponBuy:
                BottomMenuAC.SetBool("IsDelayedOpen", true);
                WeaponListAC.SetBool("IsDelayedOpen", false);
                WeaponListAC.SetBool("IsOpen", false);

                StatController.ResetWeaponData();

                ScreenMngr.ActiveScreen = Enums.Screen.Weapon;
                BuyWeaponBtn.gameObject.SetActive(false);
                ChangeWeaponBtn.gameObject.SetActive(false);

                // The weapon previewed in the list may differ from the selected one, so the model
                // and stats are rebuilt from WeaponsManager.SelectedWeapon.
                UpdateWeaponObj(WeaponsMngr.SelectedWeapon.Name);

                break;
        }
    }

    private IEnumerator GoToMainMenu(float time)
    {
        yield return new WaitForSeconds(time);

        SceneManager.LoadScene("MainMenu");
    }

    private IEnumerator GoToMissionScreen(float time)
    {
        yield return new WaitForSeconds(time);

        SceneManager.LoadScene("MissionScreen");
    }
}
