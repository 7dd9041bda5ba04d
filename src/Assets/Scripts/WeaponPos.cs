/*
 * Makes this object follow the position and rotation of m_gObjTarget every frame, starting 0.1
 * seconds after each enable; the renderer stays hidden until then.
 */
using UnityEngine;
using System.Collections;

public class WeaponPos : MonoBehaviour 
{
    public GameObject m_gObjTarget;

    private Transform m_ThisTrans;
    private Transform m_TarTrans;

    private bool m_bSet;

	void Start () 
    {
	}

    void OnEnable()
    {
        // Each enable clears the flag and hides the renderer before the delay starts again.
        m_bSet = false;

        GetComponent<Renderer>().enabled = false;

        StartCoroutine("SetParent");
    }

    IEnumerator SetParent()
    {
        yield return new WaitForSeconds(0.1f);

        // If no target is set when the delay ends, m_bSet stays false and the object stays hidden
        // and still.
        if (m_gObjTarget != null)
        {
            m_ThisTrans = transform;
            m_TarTrans = m_gObjTarget.transform;

            m_bSet = true;
        }
    }
	
	void Update () 
    {
        if (!m_bSet)
        {
            return;
        }

        GetComponent<Renderer>().enabled = true;

        m_ThisTrans.position = m_TarTrans.position;
        m_ThisTrans.rotation = m_TarTrans.rotation;
	}
}
