/*
 * Moves the weapon between a resting pose and a reload pose. Start stores the weapon's local
 * position and rotation as the resting pose and derives the reload pose from fixed offsets. Update
 * eases toward whichever pose the TweenToReloadPos flag selects. Reload sets the flag and
 * schedules ToNormal after the selected weapon's reload time.
 */
using UnityEngine;

public class PlayerAnimations : MonoBehaviour
{
    private GameObject Weapon;
    private WeaponsManager WeaponsMngr;

    private Vector3 DefaultPos;
    private Vector3 DefaultRot;
    private float CameraMoveSmooth = 8f;
    private bool TweenToReloadPos;
    private Vector3 ReloadPos;
    private Vector3 ReloadRot;

    // Use this for initialization
    void Start()
    {
        WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();
        Weapon = GameObject.FindGameObjectWithTag("Weapon");
        DefaultPos = Weapon.transform.localPosition;
        DefaultRot = Weapon.transform.localRotation.eulerAngles;

        ReloadPos = new Vector3(DefaultPos.x + .04f, DefaultPos.y, DefaultPos.z-.42f);
        // Adding 345 to the z angle is the same as turning it back by 15 degrees.
        ReloadRot = new Vector3(DefaultRot.x + 6.7f, DefaultRot.y - 28f, DefaultRot.z + 345f);
    }

    // Update is called once per frame
    void Update()
    {
        if (TweenToReloadPos)
        {
            // Lerping from the current pose by deltaTime × 8 each frame gives an easing that slows
            // near the goal; at 60 fps each frame closes about 13% of the remaining gap.
            Weapon.transform.localRotation = Quaternion.Lerp(Weapon.transform.localRotation, Quaternion.Euler(ReloadRot), Time.deltaTime * CameraMoveSmooth);
            Weapon.transform.localPosition = Vector3.Lerp(Weapon.transform.localPosition, ReloadPos, Time.deltaTime * CameraMoveSmooth);
        }
        else
        {
            Weapon.transform.localRotation = Quaternion.Lerp(Weapon.transform.localRotation, Quaternion.Euler(DefaultRot), Time.deltaTime * CameraMoveSmooth);
            Weapon.transform.localPosition = Vector3.Lerp(Weapon.transform.localPosition, DefaultPos, Time.deltaTime * CameraMoveSmooth);
        }
    }

    public void Reload()
    {
        TweenToReloadPos = true;
        // ToNormal is invoked by name once the reload time has passed, which clears the flag and
        // eases the weapon back.
        Invoke("ToNormal", WeaponsMngr.SelectedWeapon.ReloadTime);

    }
    public void ToNormal()
    {
        TweenToReloadPos = false;
    }
}
