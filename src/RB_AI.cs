/*
 * Steers an AI ball that either chases the nearest unclaimed rival or heads for a random spawn
 * point of the active arena. Every two seconds SwitchTarget clears every ball's claim, picks a new
 * speed and chooses one of the two modes. Update turns the ball toward its target, and FixedUpdate
 * drives the NavMeshAgent along the ball's forward direction. Movement runs only while AutoMove is
 * set and the manager's state is GameState.None.
 */
using UnityEngine;
using UnityEngine.AI;

public class RB_AI : RB_Collision
{

    private NavMeshAgent _nav;

    /// <summary>
    /// Running minimum used only during the nearest-target search.
    /// </summary>
    private float closestDist;
    public Transform Target;
    public float CurrentSpeed;
    /// <summary>
    /// Set while the target is a spawn point rather than a rival.
    /// </summary>
    private bool RandomTarget;


    /// <summary>
    /// Random.Range with floats includes both ends, so speeds run from 12 to 15.
    /// </summary>
    public float minSpeed = 12f;
    public float maxSpeed = 15f;



    // Use this for initialization
    void Start()
    {
        _nav = GetComponent<NavMeshAgent>();
        m_Transform = transform;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Audio = GetComponent<AudioSource>();
        // Registers in the manager's list so other AIs can target this ball.
        RB_AIManager.Instance.AddToAI(this);
        // The ball waits until ResumeAutoMove is called, either by the manager after the countdown
        // or after a collision.
        AutoMove = false;
        Occupied = false;
        // The first call comes at once, then one every 2 seconds.
        InvokeRepeating("SwitchTarget", 0f, 2f);
        isAI = true;
        SwitchSpeed();

    }

    // Update is called once per frame
    void Update()
    {



        if (AutoMove && RB_AIManager.Instance.CurrentState == GameState.None)
        {

            // On reaching a spawn point within 1.2 units, the AI switches to chasing a rival.
            if (RandomTarget && Target != null && Vector3.Distance(m_Transform.position, Target.position) <= 1.2f)
            {
                RandomTarget = false;
                GetNearestTarget(m_Transform);
            }

            if (Target != null)
            {
                Quaternion targetRotation = Quaternion.LookRotation(Target.transform.position - m_Transform.position);
                // Turns part of the way each frame, e.g. 8 × 1/60 ≈ 13% per frame at 60 fps.
                m_Transform.rotation = Quaternion.Slerp(m_Transform.rotation, targetRotation, 8 * Time.deltaTime);
            }


            // Covers both a destroyed rival and a search that found no unclaimed rival.
            if (Target == null)
            {
                GetRandomSpawn();
            }



        }
        else if (RB_AIManager.Instance.CurrentState != GameState.None)
        {
            // Once the match leaves GameState.None, the ball is frozen by making its body
            // kinematic.
            AutoMove = false;
            m_Rigidbody.isKinematic = true;
        }





    }

    void FixedUpdate()
    {
        if (Target != null && AutoMove && RB_AIManager.Instance.CurrentState == GameState.None && _nav.isActiveAndEnabled)
        {


            _nav.SetDestination(Target.position);
            // The agent's velocity is overwritten with forward × CurrentSpeed, so the ball moves
            // the way it faces and the Slerp in Update does the steering.
            _nav.velocity = transform.forward * CurrentSpeed;




        }

    }

    void GetNearestTarget(Transform seeker)
    {
        // Cleared first so that a search with no candidate leaves Target null.
        Target = null;
        // The nearest unclaimed rival within 1000 is the target, and only it is claimed.
        closestDist = 1000f;
        RB_Collision nearest = null;
        for (int i = 0; i < RB_AIManager.Instance.RB_AIs.Count; i++)
        {
            float dis = 0;
            if (seeker != null && RB_AIManager.Instance.RB_AIs[i].m_Transform != null)
            {
                dis = Vector3.Distance(seeker.position, RB_AIManager.Instance.RB_AIs[i].m_Transform.position);
            }


            if (dis < closestDist && seeker != RB_AIManager.Instance.RB_AIs[i] && RB_AIManager.Instance.RB_AIs[i].m_Transform != m_Transform && !RB_AIManager.Instance.RB_AIs[i].Occupied)
            {
                closestDist = dis;
                Target = RB_AIManager.Instance.RB_AIs[i].m_Transform;
                nearest = RB_AIManager.Instance.RB_AIs[i];


            }

        }

        if (nearest != null)
        {
            // The claim keeps other AIs from picking the same rival until ResetTargets runs.
            nearest.Occupied = true;
        }



    }

    private void GetRandomSpawn()
    {

        // The int Range excludes its upper bound, e.g. spawnvalue 14 picks an index from 14 to 20.
        RandomTarget = true;
        // The active arena's seven spawn points start at spawnvalue.
        Target = RB_AIManager.Instance.AISpawns[UnityEngine.Random.Range(RB_AIManager.Instance.spawnvalue, RB_AIManager.Instance.spawnvalue + 7)];


    }

    private void SwitchTarget()
    {
        ResetTargets();
        SwitchSpeed();
        // Random.value lies in [0, 1], so each mode is chosen about half the time.
        bool targetType = UnityEngine.Random.value > 0.5f;

        if (targetType)
        {
            GetNearestTarget(m_Transform);
        }
        else
        {
            GetRandomSpawn();
        }





    }

    private void SwitchSpeed()
    {
        CurrentSpeed = UnityEngine.Random.Range(minSpeed, maxSpeed);
    }

    private void ResetTargets()
    {
        // Clears the claims of every registered ball, including claims made by other AIs.
        for (int i = 0; i < RB_AIManager.Instance.RB_AIs.Count; i++)
        {
            RB_AIManager.Instance.RB_AIs[i].Occupied = false;
        }
    }
}
