/*
 * Handles the player's hand-held props and interactions with nearby triggers. Update turns key
 * presses into state: K drops everything parented under Hand_Left_jnt, while L and J only set
 * flags, which DownL and DownJ also set. OnTriggerStay consumes a set flag on the next trigger
 * that matches. L opens or closes a door or collects ammo, and J boards up a door, searches a
 * CanFind object or picks up a CanUse object. A flag stays set until a matching trigger clears it.
 */
using UnityEngine;

public class CPlayerCollision : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until an instance has woken, and the last one to wake
    /// wins.
    /// </summary>
    private static CPlayerCollision m_player;
    public GameObject Hand_Left_jnt;
    /// <summary>
    /// Requests set by L and J, cleared only inside OnTriggerStay when a matching collider is
    /// handled.
    /// </summary>
    bool m_LDown = false;
    bool m_JDown = false;
    public static CPlayerCollision Instance
    {
        get
        {
            return m_player;
        }
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        m_player = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            // Iterates backwards because SetParent(null) removes the child from Hand_Left_jnt,
            // which shifts the indices of the later children.
            for (int i = Hand_Left_jnt.transform.childCount - 1; i >= 0; i--)
            {
                Transform tran = Hand_Left_jnt.transform.GetChild(i);
                tran.SetParent(null);
                if(tran.GetComponent<CanUse>())
                {
                    CanUse can = tran.GetComponent<CanUse>();
                    can.m_isPickingUp = false;
                }
            }
        }

        if(Input.GetKeyDown(KeyCode.L))
        {
            m_LDown = true;
        }
        if(Input.GetKeyDown(KeyCode.J))
        {
            m_JDown = true;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if(m_LDown)
        {

            if (col.transform.tag == "Door")
            {
                m_LDown = false;
                CDoor door = col.transform.GetComponent<CDoor>();
                door.ChangeDoor(!door.m_DoorState);
                // A door at zero or less Hp is restored to 100 whenever it is toggled.
                if (door.m_Hp <= 0)
                {
                    door.m_Hp = 100;
                }
            }

            if(col.transform.GetComponent<CAddBullet>())
            {
                m_LDown = false;
                CAddBullet bul = col.transform.GetComponent<CAddBullet>();
                // Ammo is added to the player's count and the pickup destroyed, so it can be
                // collected only once.
                CPlayer.Instance.m_BulletNub += bul.m_add;
                Destroy(bul.transform.gameObject);
            }
        }

        if(m_JDown)
        {
            if(col.transform.tag == "Door")
            {
                m_JDown = false;
                foreach (Transform child in Hand_Left_jnt.transform)
                {
                    CanUse _can = child.GetComponent<CanUse>();

                    if(_can != null)
                    {
                        if (_can.m_PropName == "Board")
                        {
                            var _boardValue = _can.transform.GetComponent<CBoardValue>();
                            // m_IsUsed stops a board already fixed to a door from adding its
                            // m_HpUp a second time.
                            if(_boardValue.m_IsUsed == false)
                            {
                                _boardValue.m_IsUsed = true;
                                // Moves the board from the hand to the door's local origin.
                                _can.transform.SetParent(col.transform);
                                _can.transform.localPosition = Vector3.zero;
                                _can.m_isPickingUp = false;
                                col.GetComponent<CDoor>().m_Hp += _boardValue.m_HpUp;
                            }
                        }
                    }
                }
            }

            // CanFind takes priority, so a collider with both components is searched and never
            // picked up.
            if (col.transform.GetComponent<CanFind>())
            {
                m_JDown = false;
                CanFind _find = col.transform.GetComponent<CanFind>();
                // Check counts presses down. With m_KeyDown at 3, the first two presses return
                // null and the third returns the prop, which is spawned at the player's position.
                var _prop = _find.Check();
                if (_prop != null)
                {
                    var _dropped = Instantiate(_prop);
                    _dropped.transform.position = CPlayer.Instance.transform.position;
                    _dropped.transform.rotation = Quaternion.identity;
                }
            }
            else if (col.transform.GetComponent<CanUse>())
            {
                m_JDown = false;
                CanUse _can = col.transform.GetComponent<CanUse>();
                if (_can.m_PropName == "Board")
                {
                    var _boardValue = col.transform.GetComponent<CBoardValue>();
                    // Boards and flare bundles are taken only when not already held and not
                    // already used on a door.
                    if (_can.m_isPickingUp == false && _boardValue.m_IsUsed == false)
                    {
                        col.transform.SetParent(Hand_Left_jnt.transform);
                        col.transform.localPosition = Vector3.zero;
                        _can.m_isPickingUp = true;
                    }
                }
                else if (_can.m_PropName == "SA_Item_RoadFlareBundle")
                {
                    var _boardValue = col.transform.GetComponent<CBoardValue>();
                    if (_can.m_isPickingUp == false && _boardValue.m_IsUsed == false)
                    {
                        col.transform.SetParent(Hand_Left_jnt.transform);
                        col.transform.localPosition = Vector3.zero;
                        _can.m_isPickingUp = true;
                    }
                }
                else
                {
                    if (_can.m_isPickingUp == false)
                    {
                        col.transform.SetParent(Hand_Left_jnt.transform);
                        col.transform.localPosition = Vector3.zero;
                        _can.m_isPickingUp = true;
                    }
                }
            }
        }
    }

    public void DownL()
    {
        m_LDown = true;
    }

    public void DownJ()
    {
        m_JDown = true;
    }
}
