/*
 * Drives a target along a route of TargetActionData steps once SetTargetObject supplies its body.
 * Each Update with no step in progress starts the next step. A step ends when a wait's timer
 * fires, or when the NavMeshAgent arrives and stops. Running past the last step fails the mission
 * as escaped and destroys the body. A death during a step with CanDie false fails the mission for
 * timing. Escape jumps straight to the final step and forces it to be a run.
 */
using UnityEngine;

public class TargetScript : MonoBehaviour
{
    private TargetActionData actionData;

    public GameObject[] Route;
    int NextActionIndex;

    bool InAction;

    GameObject TargetObj;

    bool IsStarted;

    Citizen CitizenScript;
    NavMeshAgent NaviMesh;

    bool IsWalking;

    bool IsDead;

    bool TargetEscaped;

    PlayScreenController PlayScrnCtrl;

    public int MaterialIndex;

    public void SetTargetObject(GameObject targetObj)
    {
        TargetObj = targetObj;
        CitizenScript = TargetObj.GetComponent<Citizen>();
        NaviMesh = TargetObj.GetComponent<NavMeshAgent>();

        IsStarted = true;
        // Health comes from the active mission and overrides whatever the Citizen had.
        CitizenScript.Health = LevelsManager.Instance.ActiveMission.Health;
    }
    
	void Start ()
    {
        PlayScrnCtrl = GameObject.FindGameObjectWithTag("PlayScreenController").GetComponent<PlayScreenController>();
	}

    void ChangeAction ()
    {
        if (InAction || TargetEscaped || IsDead)
            return;

        if (NextActionIndex >= Route.Length)
        {
            TargetEscaped = true;
            PlayScrnCtrl.FailedMission(Enums.GameOverType.Escaped);
            Destroy(TargetObj);
            return;
        }

        IsWalking = false;

        GameObject routeObj = Route[NextActionIndex++];
        actionData = routeObj.GetComponent<TargetActionData>();

        InAction = true;
        switch (actionData.Type)
        {
            // Spawn completes at once, so the next step starts on the following Update.
            case Enums.Action.Spawn: // Spawn Target to position
                TargetObj.transform.position = actionData.transform.position;
                TargetObj.SetActive(true);
                InAction = false;
               break;

            case Enums.Action.Walk: // Start Walking And Go Next Positon
                CitizenScript.SetDestination(routeObj.transform.position, Enums.Action.Walk);
                IsWalking = true;
                break;

            case Enums.Action.Run : // Start Running And Go Next Positon
                CitizenScript.SetDestination(routeObj.transform.position, Enums.Action.Run);
                IsWalking = true;
                break;

            case Enums.Action.Wait: // Wait In Spesified Time
                CitizenScript.ActivateIdleState();
                Invoke("FinishWaitAction", actionData.Time);
                break;

            default:
                break;
        }
    }

    public void Escape ()
    {
        InAction = false;
        // A pending wait would otherwise end the run before the exit.
        CancelInvoke("FinishWaitAction");

        // The index is set to the last step so the next ChangeAction uses it. Changing its Type
        // edits the route object's component itself.
        NextActionIndex = Route.Length - 1;
        GameObject routeObj = Route[NextActionIndex];
        routeObj.GetComponent<TargetActionData>().Type = Enums.Action.Run;
    }

    void FinishWaitAction ()
    {
        InAction = false;
    }

	void Update ()
    {
        // Killing a started target during a step with CanDie false fails the mission once.
        if (IsStarted && !IsDead && CitizenScript.IsDead && !actionData.CanDie)
        {
            IsDead = true;
            PlayScrnCtrl.FailedMission(Enums.GameOverType.Timing);
        }


        // Nothing advances before SetTargetObject, after death, or after an escape.
        if (!IsStarted || CitizenScript.IsDead || TargetEscaped) return;

        if (!InAction)
        {
            ChangeAction();
            return;
        }

        // Arrival needs a finished path calculation, a remaining distance within the stopping
        // distance, and either no path or zero velocity.
        if (IsWalking && !NaviMesh.pathPending && NaviMesh.enabled)
        {
            if (NaviMesh.remainingDistance <= NaviMesh.stoppingDistance)
            {
                if (!NaviMesh.hasPath || NaviMesh.velocity.sqrMagnitude == 0f)
                    InAction = false;
            }
        }
    }
}
