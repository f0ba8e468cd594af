using UnityEngine;

public class CGun : MonoBehaviour
{
    public GameObject m_gun_1;
    public GameObject m_gun_2;
    bool m_isGun1 = true;
    public AudioClip AC;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The active gun's damage and fire interval are reapplied every frame.
        if (m_isGun1)
        {
            CBullet.m_Pow = 20;
            CPlayer.Instance.m_BulletSpeed = 0.3f;
        }
        else
        {
            CBullet.m_Pow = 40;
            // Second gun does double damage with half the wait between shots, 0.15 s against 0.3
            // s.
            CPlayer.Instance.m_BulletSpeed = 0.15f;
        }
    }
    /// <summary>
    /// Toggles which gun model is shown; the stats follow on the next Update.
    /// </summary>
    public void Cut()
    {
        m_isGun1 = !m_isGun1;
        m_gun_1.SetActive(m_isGun1);
        m_gun_2.SetActive(!m_isGun1);
    }
}
