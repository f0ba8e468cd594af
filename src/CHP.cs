/*
 * Refreshes the HUD each frame from CPlayer.Instance: health and stamina sliders, the bullet
 * count, and a minutes:seconds countdown that loads the Win scene once it runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CHP : MonoBehaviour
{
    public Slider m_Hp;
    public Slider m_Pow;
    public Text m_Nub;
    public Text m_time;
    bool m_Timedie;
   public int m_Minute;
   public float m_Second;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown below sets m_Timedie, so the Win scene loads on the frame after time runs
        // out.
        if (m_Timedie)
        {
            SceneManager.LoadScene("Win");
        }
        // The float cast avoids integer division; 50 of 100 health gives 0.5, not 0.
        m_Hp.value = (float)CPlayer.Instance.m_health / CPlayer.Instance.m_MaxHealth;
        m_Pow.value = (float)CPlayer.Instance.m_NowRunTime / CPlayer.Instance.m_MaxRunTime;
        m_Nub.text = "子弹: " + CPlayer.Instance.m_BulletNub;
        if (!m_Timedie)
        {
            m_Second -= Time.deltaTime;
            // A minute is taken only after the seconds pass -1, and the seconds then restart at
            // 60. From 1:00 the text reads 1:0 until then, and next shows 0:60.
            if (m_Second < -1)
            {
                m_Minute--;
                if (m_Minute < 0)
                {
                    m_Second = 0;
                    m_Minute = 0;
                    m_Timedie = true;
                }
                else
                {
                    m_Second = 60;
                }
            }
        }
        m_time.text = m_Minute + ":" + (int)m_Second;
    }
}
