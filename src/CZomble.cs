/*
 * Drives an enemy that chases the player with its NavMeshAgent and attacks the player or a door.
 * m_isCloud works as an attack cooldown: a bite or a door hit sets it, stops the agent and plays
 * the eating clip. Update clears it once m_currentCloudSpeed has run past m_MonsterAtkSpeed and
 * the eating clip is no longer playing. When m_ZombleHP falls to zero or below, movement and
 * attacks stop and the object is destroyed three seconds later.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class CZomble : MonoBehaviour
{
    public Animator m_animation;

    public int m_ZombleHP = 100;

    public NavMeshAgent agent;
    public Transform m_player;
    public float m_MonsterAtkSpeed;
    public bool m_isCloud;
    /// <summary>
    /// Seconds elapsed in the current cooldown, reset to 0 when it ends.
    /// </summary>
    public float m_currentCloudSpeed;
    void Start()
    {
        m_animation = this.GetComponent<Animator>();
        agent = this.GetComponent<NavMeshAgent>();
       
    }

    private void Update()
    {
        if(m_ZombleHP <= 0)
        {
            m_animation.Play("Death_01");
            agent.isStopped = true;
            Destroy(transform.gameObject,3f);
        }
        else
        {
            Move();

            if (m_isCloud)
            {
                m_currentCloudSpeed += Time.deltaTime;
                // For example, with m_MonsterAtkSpeed of 1.5, the cooldown lasts a little over 1.5
                // seconds.
                if (m_currentCloudSpeed > m_MonsterAtkSpeed)
                {
                    if (!m_animation.GetCurrentAnimatorStateInfo(0).IsName("Zombie_Eating"))
                    {
                        agent.isStopped = false;
                        m_animation.Play("Zombie_Walk");
                        m_isCloud = false;
                        m_currentCloudSpeed = 0;
                    }
                }
            }

            if (Vector3.Distance(transform.position, m_player.position) < 1.7f &&  !m_isCloud)
            {
                m_player.GetComponent<CPlayer>().m_health -= 10;
                m_isCloud = true;
                m_animation.Play("Zombie_Eating");
                agent.isStopped = true;
            }
            
            AnimatorStateInfo _currentState = m_animation.GetCurrentAnimatorStateInfo(0);
            // When the eating clip has finished, walking resumes, even though the cooldown may
            // still block the next bite.
            if (_currentState.normalizedTime >= 1 && _currentState.IsName("Zombie_Eating"))
            {
                agent.isStopped = false;
                m_animation.Play("Zombie_Walk");
            }
        }
    }

    void Move()
    {
        agent.SetDestination(m_player.position);
    }

    private void OnCollisionStay(Collision col)
    {
        if (col.transform.tag == "Door")
        {
            var _door = col.transform.GetComponent<CDoor>();
            // The enemy stops on every contact with the door, but damages it only when not already
            // in cooldown.
            if (_door.m_DoorState == false)
            {
                agent.isStopped = true;
                if (!m_isCloud)
                {
                    m_isCloud = true;
                    m_animation.Play("Zombie_Eating");
                    _door.m_Hp -= 10;
                }
            }
        }
    }
}
