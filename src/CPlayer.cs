/*
 * Drives the player character: keyboard movement in four fixed facings, walking or running, a
 * stamina pool drained by running, repeating fire from a coroutine, and a follow camera. Update
 * reads input every frame, and the public methods repeat the same steps for other callers.
 * Draining stamina below -10 freezes the player in a looping jump until K is pressed, or Stopdance
 * is called, five times. Other components such as the HUD and the gun switcher read the static
 * Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CPlayer : MonoBehaviour
{
    public AudioClip AC;
    public GameObject m_Gunt;
    public float m_speed;
    public float m_run;
    public GameObject m_cctv;
    public GameObject m_gun;
    public Animator m_animator;
    public int m_health = 100;
    public int m_MaxHealth = 100;
    public int m_MaxRunTime = 120;
    public bool m_isRun;
    public int m_NowRunTime = 120;
    public bool m_CanMove = true;
    public int m_NeedCount = 5;
    public bool m_Atk;
    public float m_Reset = 2;
    static CPlayer m_player;
    public GameObject m_Bullet;
    public GameObject m_Muzzle;
    public bool m_RunDown;
    public bool m_FireDown;
    public float m_BulletSpeed;
    public int m_BulletNub = 10;


    /// <summary>
    /// Holds whichever CPlayer ran Awake last, so other components reach the player without a
    /// reference; it is null before any Awake runs.
    /// </summary>
    public static CPlayer Instance { get { return m_player; } }

    private void Awake()
    {
        m_player = this;
    }
    void Start()
    {
        // Overrides any health set in the inspector, so the player begins at full health.
        m_health = m_MaxHealth;
        m_animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(m_health <= 0)
        {
            SceneManager.LoadScene("Lose");
        }
        // m_RunDown stays set while Shift is held and clears on release; RunDown and RunUp write
        // the same flag.
        if (Input.GetKey(KeyCode.LeftShift)) { m_RunDown = true; }
        if (Input.GetKeyUp(KeyCode.LeftShift)) { m_RunDown = false; }

        if (m_CanMove)
        {
            // Each M press restarts the one-second attack window in m_Reset and starts another
            // Fire coroutine, while earlier ones keep running until the window closes.
            if (Input.GetKeyDown(KeyCode.M))
            {
                m_FireDown = true;
                m_Reset = 1;
                m_Atk = true;
                m_animator.Play("Character_Auto_SingleShot");
                StartCoroutine(Fire());
            }
            else
            {
                // Without a new press the window counts down. One second after the last press the
                // attack ends, and StopAllCoroutines halts every Fire loop.
                m_Reset -= Time.deltaTime;
                if (m_Reset <= 0 && m_Atk)
                {
                    m_Atk = false;
                    m_animator.Play("Idle");
                    StopAllCoroutines();
                    m_FireDown = false;
                }
            }
            // Idle and movement handling are skipped during an attack, so the player stands still
            // while firing from the keyboard.
            if (!m_Atk)
            {
                Idle();
                Move();
            }
        }
        else
        {
            // While frozen after exhaustion, five K presses restore movement, and the count resets
            // to 5 for the next time.
            if (Input.GetKeyDown(KeyCode.K))
            {
                m_NeedCount--;
                if(m_NeedCount == 0)
                {
                    m_NeedCount = 5;
                    m_CanMove = true;
                    m_animator.Play("Idle");
                }
            }
        }
        Cctv();
        // Stamina refills by one per frame while not running, up to m_MaxRunTime; with a maximum
        // of 120, a refill from 0 takes 120 frames.
        if (!m_isRun)
        {
            if(m_NowRunTime < m_MaxRunTime)
            m_NowRunTime += 1;
        }
        if (m_isRun)
        {
            // Running drains one per frame and may go negative. Exhaustion starts only once
            // stamina passes -10, so from 120 that takes 131 running frames, and stamina then
            // restarts at 0.
            if(m_NowRunTime < -10)
            {
                m_isRun = false;
                m_CanMove = false;
                m_NowRunTime = 0;
                m_animator.Play("Standing_Jump");
            }
        }
        AnimatorStateInfo currInfo = m_animator.GetCurrentAnimatorStateInfo(0);//获取Base Layer层动画信息
        // Standing_Jump is replayed from its start each time it finishes, so it loops until
        // something else is played.
        if (currInfo.normalizedTime >= 1 && currInfo.IsName("Standing_Jump"))
        {
            m_animator.Play("Standing_Jump", 0, 0);
        }
    }
    /// <summary>
    /// Checks D, A, S and W in that order, so only one direction acts per frame. Each key snaps the
    /// facing to a fixed yaw, then moves along local forward, which is the direction just faced.
    /// </summary>
    private void Move()
    {
       if (Input.GetKey(KeyCode.D)) 
       {
           // D faces 270 degrees, A faces 90, S faces 0 and W faces 180; the rotation is written
           // only when it differs.
           if(transform.eulerAngles.y != 270)
            {
                Vector3 Rot = transform.localEulerAngles;
                Rot.y = 270;
                transform.localEulerAngles = Rot;
            }
           // Running moves at m_run and drains one stamina point per frame. Walking uses m_speed
           // and clears m_isRun, which lets stamina refill.
           if (m_RunDown)
           {
              
                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime); 
                m_animator.Play("Run");
            
           }
           else
           {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);        
                 m_animator.Play("Walk");
            
           }
        }
       else if (Input.GetKey(KeyCode.A))
       {
            if (transform.eulerAngles.y != 90)
            {
                Vector3 Rot = transform.localEulerAngles;
                Rot.y = 90;
                transform.localEulerAngles = Rot;
            }
            if (m_RunDown)
           {
               
                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                 m_animator.Play("Run");
            }
           else
           {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                 m_animator.Play("Walk");
            }
        }
       else if (Input.GetKey(KeyCode.S))
       {
            if (transform.eulerAngles.y != 0)
            {
                Vector3 Rot = transform.localEulerAngles;
                Rot.y = 0;
                transform.localEulerAngles = Rot;
            }
            if (m_RunDown)
           {
                
                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                 m_animator.Play("Run");
            }
           else
           {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                 m_animator.Play("Walk");
            }
        }
       else if (Input.GetKey(KeyCode.W))
       {
           if (transform.eulerAngles.y != 180)
           {
               Vector3 Rot = transform.localEulerAngles;
               Rot.y = 180;
               transform.localEulerAngles = Rot;
           }        
            if (m_RunDown)
           {
               
                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                m_animator.Play("Run");
            }
           else
           {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                 m_animator.Play("Walk");
            }
        }
    }
    /// <summary>
    /// Places the camera 4 units above and 15 units along +z from the player every frame, keeping a
    /// fixed offset without touching its rotation.
    /// </summary>
    private void Cctv()
    {
        m_cctv.transform.position = new Vector3(transform.position.x,transform.position.y + 4,transform.position.z + 15);
    }
    /// <summary>
    /// Plays Idle on the frame any movement key is released, even if another one is still held;
    /// Move runs right after in Update and plays Walk or Run again.
    /// </summary>
    private void Idle()
    {
        if (Input.GetKeyUp(KeyCode.D)){  m_animator.Play("Idle"); }
        if(Input.GetKeyUp(KeyCode.A)) {
            m_animator.Play("Idle");
        }
        if(Input.GetKeyUp(KeyCode.W)) {
            m_animator.Play("Idle");
        }
        if( Input.GetKeyUp(KeyCode.S)) {
            m_animator.Play("Idle");
        }
    }
    /// <summary>
    /// Fires one bullet per loop while ammo remains, waiting m_BulletSpeed seconds between shots, a
    /// delay the gun switcher sets. The loop ends by itself at zero ammo; otherwise
    /// StopAllCoroutines stops it.
    /// </summary>
    IEnumerator Fire()
    {
            while (true)
            {
                if (m_BulletNub > 0)
                {
                    m_BulletNub--;
                    AudioSource.PlayClipAtPoint(AC, m_Gunt.transform.position);
                    GameObject bullet = Instantiate(m_Bullet, m_Muzzle.transform.position, m_Muzzle.transform.rotation);
                    // Each bullet removes itself after 15 seconds unless something has destroyed
                    // it earlier.
                    Destroy(bullet, 15);
                    // m_BulletSpeed is read at every shot, so a gun change takes effect on the
                    // next shot.
                    yield return new WaitForSeconds(m_BulletSpeed);
                }
                else
                    break;
   
            }
    }
    /// <summary>
    /// Follows the same steps as the M key in Update, for callers outside the keyboard path.
    /// </summary>
    public void StartFire()
    {
        m_FireDown = true;
        m_Reset = 1;
        m_Atk = true;
        m_animator.Play("Character_Auto_SingleShot");
        StartCoroutine(Fire());
    }
    /// <summary>
    /// Each call subtracts one frame of time, so it must be called every frame for about one second
    /// before the attack ends.
    /// </summary>
    public void StopFire()
    {
        m_Reset -= Time.deltaTime;
        if (m_Reset <= 0 && m_Atk)
        {
            m_Atk = false;
            m_animator.Play("Idle");
            StopAllCoroutines();
            m_FireDown = false;
        }

    }


    /// <summary>
    /// Ddown and Adown do nothing while firing, whereas Wdown and Sdown below still move while
    /// firing and only skip turning.
    /// </summary>
    public void Ddown()
    {
        if (m_CanMove && !m_FireDown)
        {
            if (transform.eulerAngles.y != 270)
            {
                Vector3 Rot = transform.localEulerAngles;
                Rot.y = 270;
                transform.localEulerAngles = Rot;
            }
            if (m_RunDown)
            {
                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                m_animator.Play("Run");

            }
            else
            {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                m_animator.Play("Walk");

            }
        }
    }
    public void up()
    {
        if (!m_FireDown)
        {
            m_animator.Play("Idle");
        }
    }
    public void Adown()
    {
        if (m_CanMove && !m_FireDown)
        {
            if (transform.eulerAngles.y != 90)
            {
                Vector3 Rot = transform.localEulerAngles;
                Rot.y = 90;
                transform.localEulerAngles = Rot;
            }
            if (m_RunDown)
            {

                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                m_animator.Play("Run");
            }
            else
            {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                m_animator.Play("Walk");
            }
        }
    }
    public void Wdown()
    {
        if (m_CanMove)
        {
            if (!m_FireDown)
            {
                if (transform.eulerAngles.y != 180)
                {
                    Vector3 Rot = transform.localEulerAngles;
                    Rot.y = 180;
                    transform.localEulerAngles = Rot;
                }
            }
            if (m_RunDown)
            {

                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                m_animator.Play("Run");
            }
            else
            {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                m_animator.Play("Walk");
            }
        }
    }
    public void Sdown()
    {
        if (m_CanMove)
        {
            if (!m_FireDown)
            {
                if (transform.eulerAngles.y != 0)
                {
                    Vector3 Rot = transform.localEulerAngles;
                    Rot.y = 0;
                    transform.localEulerAngles = Rot;
                }
            }
            if (m_RunDown)
            {

                m_NowRunTime -= 1;
                m_isRun = true;
                transform.Translate(Vector3.forward * m_run * Time.deltaTime);
                m_animator.Play("Run");
            }
            else
            {
                m_isRun = false;
                transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
                m_animator.Play("Walk");
            }
        }
    }
    /// <summary>
    /// Each call counts one of the five presses needed to recover from exhaustion, like K in
    /// Update, and it counts even when the player can already move.
    /// </summary>
    public void Stopdance()
    {
        m_NeedCount--;
        if (m_NeedCount == 0)
        {
            m_NeedCount = 5;
            m_CanMove = true;
            m_animator.Play("Idle");
        }
    }
    public void RunDown()
    {
        m_RunDown = true;
    }
    public void RunUp()
    {
        m_RunDown = false;
    }
    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }
}
