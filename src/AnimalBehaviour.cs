using UnityEngine;

public class AnimalBehaviour : MonoBehaviour
{

    //This sctipt makes the AI walk between random points and if met with the player
    // it runs until the player is gone

    //points are child objects betwenn which sheep will walk

    public Transform PointsArray;
    //NavMeshAgent
    NavMeshAgent _agent;
    //Animator
    Animator _anim;

    /// <summary>
    /// The current destination, always one of PointsArray's children.
    /// </summary>
    Transform point;

    //Use this for initialization
    void Start()
    {
        _agent = GetComponent<NavMeshAgent>();
        _anim = GetComponent<Animator>();

        // A high turn rate lets the animal face each new point quickly.
        _agent.angularSpeed = 300f;

        //set the initial state of AI
        SetWalk();
        SetNextPoint();
    }
    //set behaviours
    void SetIdel()
    {
        _anim.SetTrigger("Walk");
        _agent.speed = 0.0f;
    }
    void SetWalk()
    {
        _anim.SetTrigger("Walk");
        _agent.speed = 0.5f;
    }
    void SetRun()
    {
        // Running is six times walking speed, 3.0 against 0.5.
        _anim.SetTrigger("Run");
        _agent.speed = 3.0f;
    }
    //set AI to move between points
    void MoveToPoint(Vector3 point)
    {
        _agent.SetDestination(point);
    }

    //setting next point to walk around to
    void SetNextPoint()
    {
        //randomly select next point
        point = PointsArray.GetChild(UnityEngine.Random.Range(0, PointsArray.childCount));
        // Random.Range with ints excludes the upper bound, so any child can be picked, including
        // the current one. PointsArray needs at least one child.
        MoveToPoint(point.position);
    }

    /// <summary>
    /// A new point is chosen within 2 units. If the same point is drawn again, another pick happens
    /// on the next frame.
    /// </summary>
    void LateUpdate()
    {
        //if the its within 2 meters of point
        if (Vector3.Distance(transform.position, point.position) < 2f)
        {
            //set a new point to walk 
            SetNextPoint();
        }
    }

    //if sheep meets player then it runs
    private void OnTriggerEnter(Collider other)
    {
        // Only objects tagged Player trigger the run. Leaving the trigger always returns to
        // walking.
        if (other.gameObject.CompareTag("Player"))
        {
            SetRun();

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            SetWalk();

        }
    }

}
