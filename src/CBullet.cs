using UnityEngine;

public class CBullet : MonoBehaviour
{
    static CBullet m_bullet;
    public static int m_Pow = 20;
    /// <summary>
    /// Points to the most recently awoken bullet.
    /// </summary>
    public static CBullet Instance { get { return m_bullet; } }
    private void Awake()
    {
        m_bullet = this;
    }
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 10 units per second along the bullet's own forward axis.
        transform.Translate(Vector3.forward * Time.deltaTime * 10);
        print(m_Pow);
    }
    public void OnCollisionEnter(Collision col)
    {
        if (col.transform.tag == "Monster")
        {
            // Assumes every Monster-tagged collider carries a CZomble component.
            col.transform.GetComponent<CZomble>().m_ZombleHP -= m_Pow;
            Destroy(transform.gameObject);
        }
    }
}
