using UnityEngine;

/// <summary>
/// Plays the slow-motion bullet shot. Game time is frozen, so all motion uses unscaled time.
/// </summary>
public class CreateBullet : MonoBehaviour
{
    private GameObject Bullet; //Bullet game object that is created when user shoot a weapon.
    private Transform Model; //Bullet gameobject's mesh.
    private Camera BulletCam; //Extra camera that follows the bullet until it reaches to the target
                              //it will reach to the human that player is targeting and
                              //it will show the player bullet flight
    private bool IsFired; // Flag that idicates that bullet is fired.
    private float StartTime; //StartTime property is used to stop the bullets flight.
    private Quaternion StartRot; //StartRot property shows where we start rotate bullet towards. 
    private Vector3 StartPos; // first position of the bullet
    private Vector3 TargetPos; //targeted position of the bullet. bullet will fly to this position.
    public PlayScreenController PlayScreenCtrl; //play screen controller instance. It used to get when bullet camera is shown and when is it disable.

    private int State; //Bullet creating method works in 3 states.
                       //from 1 to 2 the bullet moves forward to reach where the human is.
                       //from 2 to 3 the bullet follows the world point
                       //after 3 the bullet is destroyed.

    //The initial position of the bullet instance that we create bullet when the shoot button is clicked.
    private Vector3 BulletInitialPos;
    private Vector3 CamMaxPos;

    private float Distance; //player distance from target zone
    private float StartToTargetTime; //Distance divided by 10 then it is used as the target time property.


    // Start is called before the first frame update
    void Start()
    {
        BulletCam = GameObject.FindGameObjectWithTag("BulletCam").GetComponent<Camera>();
    }

    public void FireBullet(Vector3 StartPosition, Vector3 TargetPosition, Quaternion Rot)
    {
        // Time stays frozen until Finished puts it back to 1. If Finished never runs, the game
        // stays paused.
        Time.timeScale = 0; //stop time. we might need this. simulating a kind of cutscene
        BulletCam.enabled = true; //open bullet flight camera.

        PlayScreenCtrl.BulletCamActivated(); //inform play screen about bullet flight camera start.

        //set bullet cam's rotation according to weapons rotation.
        BulletCam.transform.rotation = Rot;

        Bullet = Instantiate(Resources.Load("Bullet")) as GameObject;

        Model = Bullet.transform.Find("Model");

        //set rotation, position and some other properties one by one.
        Bullet.transform.rotation = Rot;
        Bullet.transform.position = StartPosition;

        //Get bullet's real initial position.
        BulletInitialPos = Bullet.transform.TransformPoint(new Vector3(0, 0, -0.8f));

        //get bullet's target position
        StartPos = Bullet.transform.TransformPoint(new Vector3(0, 0, 0.6f));

        //set bullet and bullet flight camera's first position.
        Bullet.transform.position = BulletInitialPos;

        //get distance between player and human
        Distance = Vector3.Distance(StartPosition, TargetPosition);

        //distance divided by 10 gives 
        StartToTargetTime = Distance / 10f;

        // CamMaxPos is stored here but not read anywhere in this file.
        CamMaxPos = Bullet.transform.TransformPoint(new Vector3(0, 0, -3));
        BulletCam.transform.position = Bullet.transform.TransformPoint(new Vector3(-0.3f, 0, -0.35f));

        IsFired = true;
        StartTime = Time.unscaledTime;
        TargetPos = TargetPosition;
        State = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsFired)
        {
            Vector3 from1 = new Vector3(-0.15f, 0f, -0.35f);
            Vector3 to1 = new Vector3(0.06f, 0f, -0.15f);
            switch (State)
            {
                // Phase 1 slides the bullet from 0.8 behind to 0.6 ahead of the muzzle over 2 s
                // while the camera rides alongside it.
                case 1:
                    float timeSinceStart = Time.unscaledTime - StartTime;
                    float percentageComplete = timeSinceStart / 2;
                    Bullet.transform.position = Vector3.Lerp(BulletInitialPos, StartPos, percentageComplete);
                    var rot = Model.transform.localRotation;
                    var euler = rot.eulerAngles;
                    // The spin is 2 degrees per frame, so its speed depends on the frame rate
                    // (120°/s at 60 fps).
                    Model.localRotation = Quaternion.Euler(euler.x, euler.y, euler.z + 2);
                    BulletCam.transform.position = Bullet.transform.TransformPoint(from1);
                    if (timeSinceStart > 2)
                    {
                        State = 2;
                        StartTime = Time.unscaledTime;
                    }
                    break;
                case 2:
                    float elapsedTime = (Time.unscaledTime - StartTime) * 1f;
                    float percentage = elapsedTime / StartToTargetTime;
                    Bullet.transform.position = Vector3.Lerp(StartPos, TargetPos, percentage);
                    var rot2 = Model.transform.localRotation;
                    var euler2 = rot2.eulerAngles;
                    Model.localRotation = Quaternion.Euler(euler2.x, euler2.y, euler2.z + 2);
                    // The camera stops following 0.2 s before impact, so the bullet flies past it
                    // into the target.
                    if (elapsedTime < StartToTargetTime - 0.2f)
                    {
                        Vector3 from2 = Vector3.Lerp(from1, to1, percentage * 0.9f);
                        BulletCam.transform.position = Bullet.transform.TransformPoint(from2);
                    }
                    if (elapsedTime > StartToTargetTime)
                    {
                        State = 3;
                        Finished();
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// The flight camera is turned off after 0.5 s, which Invoke counts in scaled time, now back to
    /// 1.
    /// </summary>
    private void Finished()
    {
        Time.timeScale = 1;
        Model.gameObject.SetActive(false);
        PlayScreenCtrl.Invoke("BulletCamDeactivated", 0.5f);
        Destroy(Bullet);
    }
}
