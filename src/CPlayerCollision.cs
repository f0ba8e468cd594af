using UnityEngine;

public class CPlayerCollision : MonoBehaviour
{
    private static CPlayerCollision m_player;
    public GameObject Hand_Left_jnt;
    bool m_YnDown = false;
    bool m_YnDownJ = false;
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
            for (int i = Hand_Left_jnt.transform.childCount - 1; i >= 0; i--)
            {
                Transform tran = Hand_Left_jnt.transform.GetChild(i);
                tran.SetParent(null);
                if(tran.transform.GetComponent<CanUse>())
                {
                    CanUse can = tran.transform.GetComponent<CanUse>();
                    can.m_isPickingUp = false;
                }
            }
        }

        if(Input.GetKeyDown(KeyCode.L))
        {
            m_YnDown = true;
        }
        if(Input.GetKeyDown(KeyCode.J))
        {
            m_YnDownJ = true;
        }
    }

    private void OnTriggerStay(Collider col)
    {
        if(m_YnDown)
        {

            if (col.transform.tag == "Door")
            {
                m_YnDown = false;
                CDoor door = col.transform.GetComponent<CDoor>();
                door.ChangeDoor(!door.m_DoorState);
                if (door.m_Hp <= 0)
                {
                    door.m_Hp = 100;
                }
            }

            if(col.transform.GetComponent<CAddBullet>())
            {
                m_YnDown = false;
                CAddBullet bul = col.transform.GetComponent<CAddBullet>();
                CPlayer.Instance.m_BulletNub += bul.m_add;
                Destroy(bul.transform.gameObject);
            }
        }

        if(m_YnDownJ)
        {
            if(col.transform.tag == "Door")
            {
                m_YnDownJ = false;
                foreach (Transform child in Hand_Left_jnt.transform)
                {
                    CanUse _can = child.GetComponent<CanUse>();

                    if(_can != null)
                    {
                        if (_can.m_PropName == "Board")
                        {
                            var _valu = _can.transform.GetComponent<CBoardValue>();
                            if(_valu.m_IsUsed == false)
                            {
                                _valu.m_IsUsed = true;
                                _can.transform.SetParent(col.transform);
                                _can.transform.localPosition = Vector3.zero;
                                _can.m_isPickingUp = false;
                                CDoor _door = col.GetComponent<CDoor>();
                                _door.m_Hp += _valu.m_HpUp;
                            }
                        }
                    }
                }
            }

            if (col.transform.GetComponent<CanFind>())
            {
                m_YnDownJ = false;
                CanFind _find = col.transform.GetComponent<CanFind>();
                var _go = _find.Check();
                if (_go != null)
                {
                    var _g = Instantiate(_go);
                    _g.transform.position = CPlayer.Instance.transform.position;
                    _g.transform.rotation = Quaternion.identity;
                }
            }
            else if (col.transform.GetComponent<CanUse>())
            {
                m_YnDownJ = false;
                CanUse _can = col.transform.GetComponent<CanUse>();
                if (_can.m_PropName == "Board")
                {
                    var _valu = col.transform.GetComponent<CBoardValue>();
                    if (_can.m_isPickingUp == false && _valu.m_IsUsed == false)
                    {
                        col.transform.SetParent(Hand_Left_jnt.transform);
                        col.transform.localPosition = Vector3.zero;
                        _can.m_isPickingUp = true;
                    }
                }
                else if (_can.m_PropName == "SA_Item_RoadFlareBundle")
                {
                    var _valu = col.transform.GetComponent<CBoardValue>();
                    if (_can.m_isPickingUp == false && _valu.m_IsUsed == false)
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
        m_YnDown = true;
    }

    public void DownJ()
    {
        m_YnDownJ = true;
    }
}
