/*
 * Wraps a NavMeshAgent to report arrival. MoveTo flags a pending move, and Update copies the
 * agent's state into public fields every frame. While the flag is set, Update fires
 * OnMoveToComplete once the path is computed, the agent is within stopping distance and it has
 * stopped. An invalid path clears the flag without firing.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

[RequireComponent(typeof(NavMeshAgent))]
public class UnitNavigation : MonoBehaviour 
{
    private NavMeshAgent currentAgent;

    private bool currentHasPath;
    private bool currentAgentMove;

    public NavMeshPathStatus status;
    public bool isHasPath;
    public bool isPathStale;
    public Vector3 velocity;

    public bool isMove 
    {
        get { return currentAgentMove; }
    }

    public UnityAction OnMoveToComplete = () => {};

    public NavMeshAgent agent
    {
        get { return currentAgent; }
    }

    public float distanceToTarget
    {
        get
        {
            // Worked example: a remaining distance of 5 with a stopping distance of 2.1 gives 4.
            return currentAgent.remainingDistance - currentAgent.stoppingDistance/2.1f;
        }
    }

	void Awake () 
    {
        currentAgent = transform.GetComponent<NavMeshAgent>();	
	}
	
	void Start()
	{
	}

	void Update () 
    {
        currentAgentMove = Mathf.Abs(currentAgent.velocity.sqrMagnitude) > 0.0f;

        status = currentAgent.pathStatus;

        isHasPath = currentAgent.hasPath;
        isPathStale = currentAgent.isPathStale;
        velocity = currentAgent.velocity;

        if(currentHasPath == false) return;

        if (currentAgent.pathStatus == NavMeshPathStatus.PathInvalid)
        {
            currentHasPath = false;

            return;
        }

        // remainingDistance is not reliable while the path is still being computed.
        if (currentAgent.pathPending) return;

        if (currentAgent.remainingDistance <= currentAgent.stoppingDistance)
        {
            if (!currentAgentMove)
            {
                MoveComplete();
            }
        }
    }

    public void MoveTo(Vector3 target)
    {
        currentHasPath = true;
        currentAgent.SetDestination(target);
    }

    private void MoveComplete()
    {
        // Clearing the flag before invoking lets a handler call MoveTo again without the new move
        // being cancelled.
        currentHasPath = false;
        OnMoveToComplete.Invoke();
    }
}
