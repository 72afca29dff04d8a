/*
 * Camera that follows the first object tagged Target, searching each frame until one exists.
 */
using UnityEngine;

public class TargetCamScript : MonoBehaviour
{
    private GameObject Target;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Target)
        {
            // Sits 1 unit up and 2.3 units in front of the target, turned 180 degrees about y to
            // face it; once the target is destroyed, the search resumes.
            gameObject.transform.position = Target.transform.TransformPoint(0, 1f, 2.3f);
            Quaternion lookRotation = Quaternion.Euler(Target.transform.rotation.eulerAngles.x, Target.transform.rotation.eulerAngles.y + 180, Target.transform.rotation.eulerAngles.z);
            gameObject.transform.rotation = lookRotation;
        }
        else
        {
            Target = GameObject.FindGameObjectWithTag("Target");
        }
    }
}
