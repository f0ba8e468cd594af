using UnityEngine;

public class CBoardValue : MonoBehaviour
{
    public bool m_IsUsed = false;
    public int m_HpUp = 100;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Once flagged as used, the board object is destroyed on the next frame.
        if (m_IsUsed)
        {
            Destroy(transform.gameObject);
        }
    }
}
