/*
 * Opens the door once its hit points reach zero. Children carrying a CBoardValue are detached and
 * destroyed first, then the door swings a quarter turn around m_RotatePoint.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CDoor : MonoBehaviour
{
    public int m_Hp;
    public GameObject m_RotatePoint;
    public bool m_DoorState;
    public int m_Nub = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // m_DoorState makes this run only once, so a door left at zero or less is not swung again
        // on every frame.
        if (m_Hp <= 0 && !m_DoorState) 
        {
            // Walking from the last child down keeps the remaining indices valid while children
            // are unparented inside the loop.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                GameObject RemoveObject = transform.GetChild(i).gameObject;
                CBoardValue board = RemoveObject.GetComponent<CBoardValue>();
                if(board != null)
                {
                    board.transform.SetParent(null);
                    board.m_IsUsed = false;
                    Destroy(RemoveObject);
                }
            }
            ChangeDoor(true);
        }
    }
    public void ChangeDoor(bool isOpen)
    {
        m_DoorState = isOpen;
        if (m_DoorState)
        {
            // With m_Nub 1 the door opens at +90 degrees and closes at -90; any other value
            // mirrors both, so opening then closing returns the door to where it began.
            if(m_Nub == 1)
            transform.RotateAround(m_RotatePoint.transform.position, Vector3.up, 90);
            else
            transform.RotateAround(m_RotatePoint.transform.position, Vector3.up, -90);
        }
        else if (!m_DoorState)
        {
            if (m_Nub == 1)
            transform.RotateAround(m_RotatePoint.transform.position, Vector3.up, -90);
            else
            transform.RotateAround(m_RotatePoint.transform.position, Vector3.up, 90);
        }
    }
}
