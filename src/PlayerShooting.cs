/*
 * Fires the player's weapon and tracks its clip. Shoot checks the fire delay, clip and reload
 * state, then raycasts through coarse colliders on the PossibleTarget layer. It tests each hit
 * body's mesh on the Shootable layer for the exact point, head and back flags, and hurts only the
 * nearest hit. Every allowed shot also makes all citizens run and all targets escape. BulletCount
 * drives the clip icons and, on reaching zero, starts a reload that refills one bullet at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerShooting : MonoBehaviour
{
    public PlayScreenController PlayScreenCtrl;
    public PlayerAnimations PlayerAnimController;

    int damagePerShot = 20;                         // The damage inflicted by each bullet.
    float timeBetweenBullets = 0.3f;                // The time between each shot.
    float range = 100000f;                          // The distance the gun can fire.



    float timer;                                    // A timer to determine when to fire.
    Ray shootRay;                                   // A ray from the gun end forwards.
    RaycastHit shootHit;                            // A raycast hit to get information about what was hit.
    RaycastHit[] shootHits;
    /// <summary>
    /// The coarse PossibleTarget pass finds candidate bodies; the Shootable pass checks the exact
    /// mesh.
    /// </summary>
    int shootableMask;                              // A layer mask so the raycast only hits things on the shootable layer.
    ParticleSystem gunParticles;                    // Reference to the particle system.
    LineRenderer gunLine;                           // Reference to the line renderer.
    AudioSource gunAudio;                           // Reference to the audio source.
    Light gunLight;                                 // Reference to the light component.
    int bulletCount;
    public GameObject Bullet;
    public GameObject BulletHolder;
    GameObject[] bullets;
    float effectsDisplayTime = 0.2f;

    WeaponsManager WeaponsMngr;

    int possibleTargetMask;
    SoundManager SoundMngr;
    public GameObject Blood;

    /// <summary>
    /// The setter clamps to 0 through clip size, recolours the icons and starts the reload at zero;
    /// bullets must already be built, which Start does before its first assignment.
    /// </summary>
    public int BulletCount
    {
        get
        {
            return bulletCount;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value > bullets.Length)
            {
                value = bullets.Length;
            }
            bulletCount = value;

            for (int i = 0; i < bullets.Length; i++)
            {
                // Icons below the count show solid white and the rest faint black; e.g. clip 5 and
                // count 3 leave icons 3 and 4 dimmed.
                bullets[i].GetComponent<UnityEngine.UI.Image>().color = i < bulletCount ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0.3f);
            }

            // Reached both by spending the last bullet and by a negative value clamped to zero.
            if (bulletCount == 0)
            {
                PlayScreenCtrl.ReloadStarted();
                PlayerAnimController.Reload();

                // AddBullet runs by name after 0.3 s and then every ReloadTime / ClipSize seconds,
                // so the clip fills over roughly the weapon's reload time after that first delay.
                InvokeRepeating("AddBullet", 0.3f, WeaponsMngr.SelectedWeapon.ReloadTime / WeaponsMngr.SelectedWeapon.ClipSize);
            }
        }
    }

    private void AddBullet()
    {
        // The postfix increment compares the old count: with a clip of 5, calls at 0 to 4 add one
        // each. The next call sees 5 and tries 6, which is clamped back to 5, then stops the
        // repeat and ends the reload.
        if (BulletCount++ == bullets.Length)
        {
            CancelInvoke("AddBullet");
            PlayScreenCtrl.ReloadFinished();
        }
    }

    void Awake()
    {
        // Create a layer mask for the Shootable layer.
        shootableMask = LayerMask.GetMask(new string[] { "Shootable" });
        possibleTargetMask = LayerMask.GetMask(new string[] { "PossibleTarget" });

    }


    void Start()
    {
        SoundMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<SoundManager>();
        WeaponsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<WeaponsManager>();

        // One icon per clip slot, parented under BulletHolder.
        bullets = new GameObject[WeaponsMngr.SelectedWeapon.ClipSize];
        for (int i = 0; i < bullets.Length; i++)
        {
            GameObject newBullet = Instantiate(Bullet);
            bullets[i] = newBullet;
            newBullet.transform.parent = BulletHolder.transform;
        }
        // Starts with a full clip.
        BulletCount = bullets.Length;
    }

    void Update()
    {
        if (!PlayScreenCtrl.IsGameStarted)
        {
            return;
        }

        // Add the time since Update was last called to the timer.
        timer += Time.deltaTime;
        
    }

    /// <summary>
    /// The timer only advances in Update once the game has started, so the 0.3 s fire delay counts
    /// from then and from each shot.
    /// </summary>
    public void Shoot()
    {
        // Do nothing until the next shot is allowed, while reloading or with an empty clip.
        if ((timer < timeBetweenBullets || BulletCount <= 0 || PlayScreenCtrl.IsReloading))
        {
            return;
        }

        SoundMngr.Shoot.Play();

        // The delay before a bullet leaves the clip; it is raised to 0.1 s below when the bullet
        // effect fires.
        float decreaseDelay = 0f;

        // ... reset the timer.
        timer = 0f;



        List<HitData> hitList = new List<HitData>();
        shootRay.origin = transform.position;
        shootRay.direction = transform.forward;
        Debug.DrawRay(transform.position, transform.forward * range, Color.green, 20);

        // RaycastAll returns hits in no set order, which is why the list is sorted by distance
        // afterwards.
        shootHits = Physics.RaycastAll(shootRay, range, possibleTargetMask);
        for (int i = 0; i < shootHits.Length; i++)
        {
            shootHit = shootHits[i];

            Collider colider = shootHit.collider;
            GameObject hittedGameObject = shootHit.collider.gameObject;
            // Only bodies tagged Citizen or Target count; other PossibleTarget hits are ignored.
            if (hittedGameObject.tag == "Citizen" || hittedGameObject.tag == "Target")
            {
                var meshColider = hittedGameObject.GetComponentInChildren<MeshCollider>();
                var colliderUpdater = hittedGameObject.GetComponentInChildren<MeshColliderUpdate>();
                Citizen individual = hittedGameObject.GetComponent<Citizen>();

                // The coarse collider is swapped for the child mesh collider after
                // MeshColliderUpdate.UpdateCollider runs, so the second ray tests the body's mesh;
                // the lines after the test restore the coarse setup.
                colider.enabled = false;
                meshColider.enabled = true;
                colliderUpdater.enabled = true;
                colliderUpdater.UpdateCollider();
                // A back hit means the coarse hit point lies behind the body's local origin
                // (negative local z); it is read before shootHit is overwritten below.
                var isBack = hittedGameObject.transform.InverseTransformPoint(shootHit.point).z < 0;
                // If this ray finds nothing on the Shootable layer, the body is not recorded.
                if (Physics.Raycast(shootRay, out shootHit, range, shootableMask))
                {
                    // A headshot means the mesh hit lies more than 1.65 units above the body's
                    // origin in its local space.
                    var isHeadShot = hittedGameObject.transform.InverseTransformPoint(shootHit.point).y > 1.65;
                    hitList.Add(new HitData(individual, isBack, shootHit.distance, isHeadShot));
                    if (SettingsManager.IS_BLOOD_ACTIVE)
                    {
                        var blood = Instantiate(Blood);
                        blood.transform.parent = hittedGameObject.transform;
                        blood.transform.localPosition = hittedGameObject.transform.InverseTransformPoint(shootHit.point);
                        blood.transform.localRotation = Quaternion.Euler(hittedGameObject.transform.InverseTransformPoint(shootHit.normal));
                    }
                }
                colider.enabled = true;
                meshColider.enabled = false;
                colliderUpdater.enabled = false;
            }
        }

        if (hitList.Count > 0)
        {
            // Only the nearest recorded body takes the hit; a body behind it is not damaged.
            hitList = hitList.OrderBy(x => x.Distance).ToList();
            hitList[0].Cit.Hit(hitList[0].IsBack, hitList[0].IsHeadShot);

            if (!PlayScreenCtrl.IsThereAnyTargetAlive())
            {
                // When no target is left alive the bullet effect is fired at the nearest body's hit
                // point.
                GameObject.FindGameObjectWithTag("BulletScript").GetComponent<CreateBullet>().FireBullet(gameObject.transform.position,
                shootRay.origin + shootRay.direction * hitList[0].Distance, gameObject.transform.rotation);
                decreaseDelay = 0.1f;
            }
        }

        // Every allowed shot, hit or miss, makes all citizens run and all targets escape.
        var citizens = GameObject.FindGameObjectsWithTag("Citizen");
        foreach (var citz in citizens)
        {
            citz.GetComponent<Citizen>().RunForestRun();
        }

        var targets = GameObject.FindGameObjectsWithTag("TargetData");
        foreach (var targ in targets)
        {
            targ.GetComponent<TargetScript>().Escape();
        }

        // Delayed by 0.1 s when the bullet effect fired, otherwise by zero.
        Invoke("DecreaseBullet", decreaseDelay);
    }

    /// <summary>
    /// Invoked by name from Shoot; the setter handles clamping and the empty-clip reload.
    /// </summary>
    private void DecreaseBullet()
    {
        BulletCount--;
    }
}
