/*
 * Releases m_Prop once after enough searches. Each Check lowers m_KeyDown, and the call that
 * brings it to zero returns m_Prop and sets m_lost, so every later call returns null.
 */
using UnityEngine;

public class CanFind : MonoBehaviour
{
    public GameObject m_Prop;
    public bool m_lost = false;
    public int m_KeyDown = 3;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public GameObject Check()
    {
        if(m_lost == false)
        {
            m_KeyDown--;
            if(m_KeyDown <= 0 )
            {
                m_lost = true;
                return m_Prop;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
}
