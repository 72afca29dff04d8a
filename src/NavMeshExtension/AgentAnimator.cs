using UnityEngine;

namespace NavMeshExtension
{
    // THe component makes an agent animate according to its movement
    public class AgentAnimator : MonoBehaviour
    {
        UnityEngine.AI.NavMeshAgent nAgent;
        Animator animator;
        // Use this for initialization
        void Start()
        {
            animator = GetComponentInChildren<Animator>();
            nAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        }

        // Called by the animator to process root motion each frame
        void OnAnimatorMove()
        {
            float speed = 0.0f;
            float direction = 0.0f;
            speed = nAgent.velocity.magnitude;
            Vector3 localDesiredVelocity = Quaternion.Inverse(transform.rotation) * nAgent.desiredVelocity;
            // Degrees relative to facing: 0 straight ahead, positive to the right; damped over
            // 0.15 s below.
            direction = Mathf.Atan2(localDesiredVelocity.x, localDesiredVelocity.z) * 180.0f / 3.14159f;


            animator.SetFloat("Speed", speed);
            animator.SetFloat("Direction", direction, 0.15f, Time.deltaTime);
        }


    }
}
