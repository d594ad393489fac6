/*
 * Holds the shared collision and power-up logic for player and AI balls. When a ball hits another
 * "RB" ball, it stops steering, is pushed away from the contact point and resumes 0.4 seconds
 * later. When it touches an "Out" collider it is knocked out: the player is credited if the
 * player's ball hit it last, an AI is removed from the manager and destroyed, and the player's
 * loss ends the match. Trigger pickups grant one of three 5-second power-ups, and any running
 * effect is cleared before a new one starts.
 */
using UnityEngine;
using UnityEngine.AI;

public class RB_Collision : MonoBehaviour
{

    /// <summary>
    /// The forward speed RB_Player applies in FixedUpdate.
    /// </summary>
    public float speed;
    /// <summary>
    /// The last ball hit, used to credit a knockout and to name the winner.
    /// </summary>
    public GameObject LastCollidedObject;

    /// <summary>
    /// Claim flag set and cleared by RB_AI target selection.
    /// </summary>
    public bool Occupied;
    public bool isAI;
    public bool isAiOut;
    /// <summary>
    /// The player's push uses PushbackForce, while an AI's push is random between MinForce and
    /// MaxForce.
    /// </summary>
    public float PushbackForce = 1000f;
    public float MinForce = 800f;
    public float MaxForce = 1000f;

    /// <summary>
    /// Ensures a knockout is credited to the player only once.
    /// </summary>
    public bool isDead;
    public GameObject RedShield;
    public GameObject BlueShield;
    public Animator anim;

    /// <summary>
    /// Assigned by the subclasses in their Start methods.
    /// </summary>
    public Rigidbody m_Rigidbody;
    public Transform m_Transform;

    public bool AutoMove;
    public AudioClip[] CollisionSounds;
    public AudioClip PocketSound;
    [HideInInspector]
    public AudioSource m_Audio;


    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("RB"))
        {
            LastCollidedObject = collision.gameObject;
            CollisionSound();
            AutoMove = false;
            if (isAI)
            {
                // The agent is disabled so it does not override the physics push.
                gameObject.GetComponent<NavMeshAgent>().enabled = false;
            }
            Vector3 dir = collision.contacts[0].point - m_Transform.position;

            // The vector runs from the ball's centre to the contact point, so negating it pushes
            // the ball away from the other ball.
            dir = -dir.normalized;

            if (!isAI)
            {
                m_Rigidbody.AddForce(dir * PushbackForce);
            }
            else
            {
                m_Rigidbody.AddForce(dir * Random.Range(MinForce, MaxForce));

            }

            // Steering is suspended briefly so that the push can play out before movement resumes;
            // a new bump restarts the wait.
            CancelInvoke("ResumeAutoMove");
            Invoke("ResumeAutoMove", 0.4f);




        }



        if (collision.gameObject.CompareTag("Out"))
        {
            if (SaveData.Instance.Vibration)
            {
                Handheld.Vibrate();
            }


            m_Audio.PlayOneShot(PocketSound);
            if (LastCollidedObject != null)
            {
                // Only knockouts where the player's ball was the last one touched add to Pockets.
                if (LastCollidedObject.GetComponent<RB_Player>() && !isDead)
                {
                    isDead = true;
                    RB_AIManager.Instance.AddToPocket();
                }
            }
            if (GetComponent<RB_AI>())
            {
                isAiOut = true;
                RB_AIManager.Instance.RemoveFromAI(GetComponent<RB_AI>());
            }
            else if (GetComponent<RB_Player>())
            {
                if (LastCollidedObject != null)
                {
                    // The killer shown is the object name, which for AIs comes from ShuffledNames.
                    RB_AIManager.Instance.GameLose(LastCollidedObject.name);
                }
                else
                {
                    RB_AIManager.Instance.GameLose(string.Empty);
                }



            }

            if (GetComponent<RB_AI>() != null)
            {
                // Only AIs are destroyed, 0.2 seconds after falling out.
                Destroy(this.gameObject, 0.2f);
            }


        }


    }

    /// <summary>
    /// Cancels pending stop timers so an earlier timer cannot end a newly granted power. It also
    /// restores layer 8, mass 1 and the normal forces.
    /// </summary>
    void ResetPowers()

    {
        CancelInvoke("StopInvisibleEffect");
        CancelInvoke("StopRageEffect");
        CancelInvoke("StopShieldEffect");
        m_Transform.gameObject.layer = 8;
        anim.SetBool("Invisible", false);
        BlueShield.SetActive(false);
        RedShield.SetActive(false);
        m_Rigidbody.mass = 1f;

        if (isAI)
        {
            MinForce = 600f;
            // After a reset an AI pushes with 600 to 800; Rage raises this to 800 to 1000.
            MaxForce = 800f;
        }
        else
        {
            PushbackForce = 1000f;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.CompareTag("Invisible"))
        {
            ResetPowers();
            if (!isAI)
            {
                GetComponent<AudioSource>().Play();
            }

            anim.SetBool("Invisible", true);
            // The ball is on layer 10 while invisible and back on 8 afterwards.
            m_Transform.gameObject.layer = 10;
            // The pickup is deactivated, not destroyed; SpawnPowers destroys it when the next one
            // spawns.
            collider.gameObject.SetActive(false);
            Invoke("StopInvisibleEffect", 5f);
        }

        if (collider.gameObject.CompareTag("Rage"))
        {
            ResetPowers();
            if (isAI)
            {
                MinForce = 800f;
                MaxForce = 1000f;
            }
            else
            {
                // A non-AI ball gets the stronger push only if it has an RB_Player component.
                if (GetComponent<RB_Player>())
                {
                    PushbackForce = 1200f;
                    GetComponent<AudioSource>().Play();
                }
            }
            RedShield.SetActive(true);
            collider.gameObject.SetActive(false);
            Invoke("StopRageEffect", 5f);
        }

        if (collider.gameObject.CompareTag("Shield"))
        {
            ResetPowers();
            if (!isAI)
            {
                GetComponent<AudioSource>().Play();
            }

            // The same force gives one tenth of the acceleration at mass 10, so the ball is much
            // harder to push.
            m_Rigidbody.mass = 10f;
            BlueShield.SetActive(true);
            collider.gameObject.SetActive(false);
            Invoke("StopShieldEffect", 5f);
        }
    }

    void StopRageEffect()
    {
        RedShield.SetActive(false);
        // Restores mass as well, though Rage does not change it.
        m_Rigidbody.mass = 1f;

        if (isAI)
        {
            MinForce = 600f;
            MaxForce = 800f;
        }
        else
        {
            PushbackForce = 1000f;
        }
    }

    void StopShieldEffect()
    {
        m_Rigidbody.mass = 1f;
        BlueShield.SetActive(false);

    }

    void StopInvisibleEffect()
    {
        m_Transform.gameObject.layer = 8;
        anim.SetBool("Invisible", false);
    }

    public void ResumeAutoMove()
    {
        AutoMove = true;
        // A knocked-out AI keeps its agent disabled.
        if (isAI && !isAiOut)
        {
            gameObject.GetComponent<NavMeshAgent>().enabled = true;
        }
    }
    private void CollisionSound()
    {

        // The int upper bound is exclusive, so any clip can play.
        int randomValue = UnityEngine.Random.Range(0, CollisionSounds.Length);
        m_Audio.PlayOneShot(CollisionSounds[randomValue]);
    }

    /// <summary>
    /// Unlike the collision path, this call does not cancel a resume that is already pending.
    /// </summary>
    public void ResumeAutoMoveDelayed()
    {
        Invoke("ResumeAutoMove", 0.4f);
    }
}
