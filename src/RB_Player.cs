using UnityEngine;
using UnityEngine.EventSystems;

public class RB_Player : RB_Collision
{
    Camera m_Camera;
    public PlayerEvent p_event;


    // Use this for initialization
    void Start()
    {
       


        m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        m_Transform = transform;
        m_Rigidbody = GetComponent<Rigidbody>();
        speed = 10f;
        m_Audio = GetComponent<AudioSource>();
        
    }

    // The drag panel turns this ball each time it becomes the active player, not only the first time.
    void OnEnable()
    {
        p_event.Player_t = transform;
    }

   

    // Update is called once per frame
    void Update()
    {
        // When the match ends the player is frozen through a kinematic body and stops moving.
        if (RB_AIManager.Instance.CurrentState != GameState.None)
        {
            AutoMove = false;
            m_Rigidbody.isKinematic = true;
        }
    }

    float X;
    private float AngleBetweenTwoPoints(Vector3 a, Vector3 b)
    {
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }
    const float startAngle = 360f;
    

    private void RotatePlayer()
    {
     
    
    }

    void FixedUpdate()
    {
        if (AutoMove)
        {
            

            // The velocity is set every physics step, so collision pushes only take effect while
            // AutoMove is false.
            m_Rigidbody.velocity = transform.forward * speed;
            

            
        }

    }

    
}
