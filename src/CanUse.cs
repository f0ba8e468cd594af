/*
 * Marks a carriable object, tracking whether it is held and its prop name.
 */
using UnityEngine;

public class CanUse : MonoBehaviour
{
    public bool m_isPickingUp = false;
    public string m_PropName = string.Empty;
	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
