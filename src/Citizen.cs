using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A townsperson or target walking on a NavMesh. Objects tagged "Citizen" pick a random "Spawn"
/// point and destroy themselves when they get there.
/// </summary>
public class Citizen : MonoBehaviour
{
    public int Health = 100;
    
    private NavMeshAgent Agent;
    private Transform Dest;
    public SkinnedMeshRenderer SMR;
    private Animator AnimatorC;
    public bool IsDead;
    private float DeathTime;
    private Vector3 DeathEndPos;
    private Vector3 DeathStartPos;
    private PlayScreenController PlayScrnCtrl;

    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        PlayScrnCtrl = GameObject.FindGameObjectWithTag("PlayScreenController").GetComponent<PlayScreenController>();
        AnimatorC = gameObject.GetComponent<Animator>();
        Agent = gameObject.GetComponent<NavMeshAgent>();
        GameObject[] spawns = GameObject.FindGameObjectsWithTag("Spawn");

        if (gameObject.tag == "Citizen")
        {
            // The scene needs at least one object tagged "Spawn", or the index below throws.
            Dest = spawns[Random.Range(0, spawns.Length)].GetComponent<Transform>();
            SetDestination(Dest.transform.position, Enums.Action.Walk);
        }
    }


    public void SetMaterial(Material mat)
    {
        SMR.material = mat;
    }


    public void SetDestination(Vector3 dest, Enums.Action action)
    {
        Agent.SetDestination(dest);
        if (action == Enums.Action.Walk)
        {

            WalkAnim();
        }

        if (action == Enums.Action.Run)
        {

            RunForestRun();
        }
    }

    public void ActivateIdleState()
    {
        AnimatorC.SetBool("Walk", false);
        AnimatorC.SetBool("Escape", false);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsDead)
        {
            // Sinks the body from its current height to y = -1.15 over 1.15 seconds of scaled
            // time. Progress goes past 1 afterwards and Lerp clamps it.
            float deathProgress = ((Time.time - DeathTime) * 1) / 1.15f;
            gameObject.transform.position = Vector3.Lerp(DeathStartPos, DeathEndPos, deathProgress);
        }
        else if (!Agent.pathPending && gameObject.tag == "Citizen")
        {
            if (Agent.remainingDistance <= Agent.stoppingDistance)
            {
                // The object is removed only once it has arrived and either has no path or has
                // stopped moving.
                if (!Agent.hasPath || Agent.velocity.sqrMagnitude == 0f)
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    // Hit() method hit a Citizen 
    // isBack checks the bullet direction
    // This information is for the death animation
    // front dead or back dead
    public void Hit(bool isBack,bool isHeadshot)
    {        
        // Damage is the weapon's BaseDamage plus its upgrades, so a hit of 100 or more kills a fresh
        // citizen in one shot. Health keeps falling on later hits, but Death runs only once.
        Health -= WeaponsManager.Instance.SelectedWeapon.Damage;

        if (Health <= 0 && !IsDead)
        {
            Death(isBack, isHeadshot);
        }
    }


    // if person dies with headshot player gets %25 more than before
    // Show Chapter on full screen
    // Then apply the dead animation depending on the hit direction
    // If the death was not because of Targeted Citizen, Fail!
    private void Death(bool isBack,bool isHeadshot)
    {
        // Needs the Android "showChap" activity method. Elsewhere the call throws before the death
        // is handled.
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("showChap");
        
        if (isHeadshot)
        {
            PlayScrnCtrl.SucceedPanel.GetComponent<SuccessHud>().UpdateHeadshot(25);
        }


        DeathStartPos = gameObject.transform.position;
        DeathEndPos = new Vector3(DeathStartPos.x, -1.15f, DeathStartPos.z);

        DeathTime = Time.time;

        Debug.Log(isBack);

        IsDead = true;
        Agent.enabled = false;
        // A hit from behind plays the "DeathF" animation, and a hit from the front plays "DeathB".
        if (isBack)
        {
            AnimatorC.SetBool("DeathF", true);
        }
        else
        {
            AnimatorC.SetBool("DeathB", true);
        }

        // Only the tag decides failure. Killing any object tagged "Citizen" fails the mission.
        if (gameObject.tag == "Citizen")
        {
            PlayScrnCtrl.FailedMission(Enums.GameOverType.CitizenDead);
        }

    }

    public void RunForestRun()
    {
        Agent.speed = 3.6f;
        AnimatorC.SetBool("Escape", true);
        AnimatorC.SetBool("Walk", false);
    }
    public void WalkAnim()
    {
        Agent.speed = 1.5f;
        AnimatorC.SetBool("Escape", false);
        AnimatorC.SetBool("Walk", true);
    }
}
