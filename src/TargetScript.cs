/*
 * Runs one target along its Route of waypoints, each carrying a TargetActionData step.
 * GameController hands it a body through SetTargetObject, which sets health from the active
 * mission and starts the route. Update starts the next step whenever none is in progress and ends
 * walk and run steps when the navmesh agent arrives. Going past the last waypoint fails the
 * mission as an escape and destroys the body. Escape, called on each shot, jumps to the last
 * waypoint as a run.
 */
using System;
using UnityEngine;

public class TargetScript : MonoBehaviour
{
    public GameObject[] Route;

    private int NextActionIndex;
    private bool InAction;
    private GameObject TargetObj;
    private bool IsStarted;

    Citizen CitizenScript;
    UnityEngine.AI.NavMeshAgent Agent;
    bool IsWalking;
    bool IsDead;
    bool TargetEscaped;

    PlayScreenController PlayScrnCtrl;

    public int MaterialIndex;

    public void SetTargetObject(GameObject targetObj)
    {
        TargetObj = targetObj;
        CitizenScript = TargetObj.GetComponent<Citizen>();
        Agent = TargetObj.GetComponent<UnityEngine.AI.NavMeshAgent>();
        // IsStarted lets Update begin stepping the route only once a body exists.
        IsStarted = true;
        CitizenScript.Health = LevelsManager.Instance.ActiveMission.Health;
    }

    void Start()
    {
        PlayScrnCtrl = GameObject.FindGameObjectWithTag("PlayScreenController").GetComponent<PlayScreenController>();
    }

    TargetActionData actionData;
    void ChangeAction()
    {
        if (InAction || TargetEscaped || IsDead)
        {
            return;
        }

        // Past the final waypoint the target has escaped; TargetEscaped then blocks any further
        // steps.
        if (NextActionIndex >= Route.Length)
        {
            TargetEscaped = true;
            PlayScrnCtrl.FailedMission(Enums.GameOverType.Escaped);
            Destroy(TargetObj);
            return;
        }
        IsWalking = false;

        GameObject newPos = Route[NextActionIndex++];

        actionData = newPos.GetComponent<TargetActionData>();

        InAction = true;
        switch (actionData.Type)
        {
            case Enums.Action.Spawn:
                // Spawn teleports and shows the body and finishes at once, so the next Update
                // moves on to the following waypoint.
                TargetObj.transform.position = actionData.transform.position;
                TargetObj.SetActive(true);
                InAction = false;
                break;
            case Enums.Action.Walk:
                CitizenScript.SetDestination(newPos.transform.position, Enums.Action.Walk);
                IsWalking = true;
                break;
            case Enums.Action.Run:
                CitizenScript.SetDestination(newPos.transform.position, Enums.Action.Run);
                IsWalking = true;
                break;
            case Enums.Action.Wait:
                CitizenScript.ActivateIdleState();
                // A Wait step ends after its Time seconds, when FinishWaitAction clears InAction.
                Invoke("FinishWaitAction", actionData.Time);
                break;

            default:
                break;
        }
    }

    public void Escape()
    {
        InAction = false;
        // A pending end of a Wait would otherwise end the run before the exit.
        CancelInvoke("FinishWaitAction");
        // The last waypoint's step is changed to Run, so the target runs there and, on arriving,
        // the next ChangeAction reports the escape.
        NextActionIndex = Route.Length - 1;
        var pos = Route[NextActionIndex];
        pos.GetComponent<TargetActionData>().Type = Enums.Action.Run;
    }

    void FinishWaitAction()
    {
        InAction = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Killing the target during a step whose CanDie is false fails the mission with Timing.
        if (CitizenScript.IsDead && !actionData.CanDie)
        {
            PlayScrnCtrl.FailedMission(Enums.GameOverType.Timing);
        }

        if (!IsStarted || CitizenScript.IsDead || TargetEscaped) { return; }

        if (!InAction)
        {
            ChangeAction();
        }
        else
        {
            // A walk or run ends only when the path is computed, the agent is within its stopping
            // distance, and it has no path left or has stopped.
            if (IsWalking && !Agent.pathPending && Agent.enabled && Agent.remainingDistance <= Agent.stoppingDistance)
            {
                if (!Agent.hasPath || Agent.velocity.sqrMagnitude == 0f)
                {
                    InAction = false;
                }
            }
        }
    }
}
