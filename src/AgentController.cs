/*
 * Moves a NavMeshAgent to wherever the player clicks. A left click raycasts into the scene, moves
 * a shared marker to the hit point and asks PortalManager for a point array from the agent to the
 * marker. It then restarts a coroutine that walks that array in pairs, warping to the first point
 * of each pair and navigating to the second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using NavMeshExtension;

[RequireComponent(typeof(NavMeshAgent))]
public class AgentController : MonoBehaviour
{
    public GameObject pointer;
    /// <summary>
    /// Static, so every agent shares one marker, and only the first agent to run Start instantiates
    /// it.
    /// </summary>
    static GameObject pointerObj;
    NavMeshAgent agent;
    Vector3[] path;

    void Start()
    {
        if (!pointerObj)
        {
            pointerObj = Instantiate(
                pointer, transform.position, Quaternion.identity);
        }
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(
                Camera.main.ScreenPointToRay(Input.mousePosition), 
                    out hit))
            {
                pointerObj.transform.position = hit.point;
                path = PortalManager.GetPath(
                    transform.position, pointerObj.transform.position);
                // Cancels any trip still running, so a new click replaces the old route instead of
                // two coroutines driving the agent.
                StopAllCoroutines();
                StartCoroutine(GoToDestination());
            }
        }
    }

    IEnumerator GoToDestination()
    {
        // Each pass consumes two points, via ++i in the body plus the loop's i++. With four points
        // it warps to path[0] and heads for path[1], then warps to path[2] and heads for path[3].
        for (int i = 0; i < path.Length; i++)
        {
            agent.Warp(path[i]);
            agent.SetDestination(path[++i]);
            yield return new WaitForEndOfFrame();
            while (agent.pathPending)
                yield return null;
            var remain = agent.remainingDistance;
            // Polls every frame until the remaining distance is finite, within stopping distance,
            // and the path status is complete, before moving to the next pair.
            while (remain == Mathf.Infinity ||
                (remain - agent.stoppingDistance > Mathf.Epsilon) ||
                    agent.pathStatus != NavMeshPathStatus.PathComplete)
            {
                remain = agent.remainingDistance;
                yield return null;
            }
        }
        agent.Stop();
    }
}
