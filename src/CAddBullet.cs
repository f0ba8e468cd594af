using UnityEngine;

public class CAddBullet : MonoBehaviour
{
    public int m_add;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs Add once per frame while this component is enabled.
        Add();
    }

    public void Add()
    {
 
    }
}
