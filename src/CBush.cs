using UnityEngine;

public class CBush : MonoBehaviour
{
    public GameObject m_bush;
    public float m_time;
    public float m_maxtime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A timer at or below zero never spawns, so m_time must start above zero to begin the
        // cycle.
        if (m_time > 0)
        {
            m_time -= Time.deltaTime;
            if (m_time <= 0)
            {
                Instantiate(m_bush, transform.position, Quaternion.identity);
                // Resetting to m_maxtime repeats a spawn every m_maxtime seconds.
                m_time = m_maxtime;
            }
        }
    }
}
