/*
 * Launches an arcing projectile. Start picks a target point and works out the travel distance,
 * direction, arc height and start and end angles. It then spawns the weapon prefab with a
 * DamageInfo and hides its own renderer. After the 0.02 second delay in SetStart, Update moves
 * this invisible carrier along m_vDir. It places the weapon above the carrier along m_vUp using
 * GetCurHeight and rotates it with GetCurAngle, both driven by the percentage of distance covered.
 * The tag must parse as a character index and the name as the damage.
 */
using UnityEngine;
using System.Collections;

public class TargetWeapon : MonoBehaviour 
{
    const int chaHero   = 0;                // 영웅
    const int chaSword  = 1;                // 기사
    const int chaArcher = 2;                // 아쳐
    const int chaWizard = 3;                // 위자드

    const int chaBook   = 4;                // 광란의 서재

    public GameObject           m_gObjTarget;
    public GameObject           g_WeaponPrefab;              // 각 무기들

    public GameObject           m_gObjWeapon;
    /// <summary>
    /// The path length taken as 100 percent progress; Start may lengthen it by the random offset
    /// and shorten it by the height correction.
    /// </summary>
    private float               m_fTotalDist;
    private float               m_fSpeed = 350f;
    private Vector3             m_vStart;
    private Vector3             m_vDir;                 // 방향 벡터
    private Vector3             m_vUp;                  // 윗방향(수직벡터)
    private float               m_fMaxHeight;
    private float               m_fStartAngle;
    private float               m_fTargetAngle;
    /// <summary>
    /// The absolute span from the start angle to the target angle, reduced modulo 360.
    /// </summary>
    private float               m_fGabAngle;
    private int                 m_iChaIndex;
    /// <summary>
    /// The carrier is destroyed once it moves 1000 past this x.
    /// </summary>
    private float               m_fStartX;
    private Vector3             m_vTargetPos;
    private int                 m_iTargetKind;

    private float               m_fCheckX;              // 체크 좌표
    private float               m_fCheckY;
    private float               m_fCheckPersent;

    private int                 m_iDamage;
    private float               m_fPersent;

    public float               g_fPosRandMin;
    public float               g_fPosRandMax;
    public Vector3             g_vAddDist;
    /// <summary>
    /// A nonzero value switches to a horizontal-only direction, a height-based distance correction
    /// and scaled angle progress; Start may raise it for long shots.
    /// </summary>
    public float               g_fMinDistToHeight;
    private bool                m_bMoveStart = false;

    public float               g_fSetStartAngle;
    public float               g_fSetMaxHeightMinRate;
    public float               g_fSetTargetAngle;

    public Vector3             g_vArrowPlaneSize;

    IEnumerator SetStart()
    {
        yield return new WaitForSeconds(0.02f);

        m_bMoveStart = true;
    }

    void Start () 
    {
        DamageInfo pDamage = null;

        // The tag must be an integer string; it is compared with the cha constants and indexes
        // GameData.g_xCharacterInfo.
        m_iChaIndex = System.Convert.ToInt32(tag);

        m_fStartX = transform.position.x;

        float fRandMove = 0f;

        float fYGrabDist = 0f;

        fRandMove = Random.Range(g_fPosRandMin, g_fPosRandMax);

        if (m_gObjTarget != null)
        {
            // FindChildAll returns the last child named center found under the target.
            m_vTargetPos = FindChildAll(m_gObjTarget.transform, "center").position;

            float fGrab = GetLength(transform.position.x, m_vTargetPos.x);

            // A target closer than 140 on x is replaced by a point 200 to the right of the
            // launcher.
            if (fGrab < 140f)
            {
                m_vTargetPos = transform.position + new Vector3(200f, 0f, 0f);
            }
            

            // A target more than 100 above y 140 is flattened to y 140 and pushed right by the
            // excess plus the random offset. Example: target y 300 gives 160, so the point moves
            // to y 140 and x plus 160 plus fRandMove.
            fYGrabDist = m_vTargetPos.y - 140f;

            if (fYGrabDist > 100f)
            {
                m_vTargetPos = new Vector3(m_vTargetPos.x, 140f, m_vTargetPos.z);

                m_vTargetPos += new Vector3(fYGrabDist + fRandMove, 0f, 0f);
            }
        }
        else
        {
            // With no target, the throw goes this character's fMaxLength plus a random offset, at
            // least 40, to the right and 100 down.
            fRandMove = GameData.g_xCharacterInfo[m_iChaIndex].fMaxLength + Random.Range(g_fPosRandMin, g_fPosRandMax);

            if (fRandMove < 40f)
            {
                fRandMove = 40f;
            }

            m_vTargetPos = transform.position + new Vector3(fRandMove, -100f, 0f);
        }

        m_fTotalDist = Vector3.Distance(GetZeroDepthVector(transform.position), GetZeroDepthVector(m_vTargetPos - g_vAddDist));

        // fRandMove is added only when the sum is over 125. Example: 100 plus 30 becomes 130,
        // while 80 plus 30 stays 80.
        if (m_fTotalDist + fRandMove > 125f)
        {
            m_fTotalDist += fRandMove;
        }

        m_vStart = transform.position;

        if (g_fMinDistToHeight != 0 && m_fTotalDist > 200f)
        {
            // A 400 long path adds 0.4 to g_fMinDistToHeight.
            g_fMinDistToHeight += m_fTotalDist * 0.001f;
        }

        if (g_fMinDistToHeight != 0)
        {
            m_vDir = Vector3.Normalize(new Vector3(m_vTargetPos.x, 0f, 0f) - new Vector3(transform.position.x, 0f, 0f));
        }
        else 
        {
            m_vDir = Vector3.Normalize(GetZeroDepthVector(m_vTargetPos) - GetZeroDepthVector(transform.position));
        }

        m_vDir = new Vector3(m_vDir.x, m_vDir.y, 0f);

        // Crossing the z axis with the direction gives its perpendicular in the XY plane; for a
        // direction of (1,0,0) the result is (0,1,0), straight up.
        m_vUp = Vector3.Cross(new Vector3(0f, 0f, 1f), m_vDir);

        if (g_fMinDistToHeight != 0)
        {
            // Starting higher above the target shortens the progress path. Example: a drop of 100
            // with a factor of 0.5 removes 50.
            m_fTotalDist -= (transform.position.y - m_vTargetPos.y) * g_fMinDistToHeight;
        }

        m_fMaxHeight = m_fTotalDist * g_fSetMaxHeightMinRate;

        m_fStartAngle = g_fSetStartAngle;

        // The end angle mirrors the start angle around 180, less half of GetToTargetAngle. It is
        // kept at 10 or more unless g_fSetTargetAngle overrides it. Example: start 60 and target
        // angle 90 give 180 - 60 - 45 = 75.
        m_fTargetAngle = 180f - m_fStartAngle - GetToTargetAngle() * 0.5f;

        if (m_fTargetAngle < 10f)
        {
            m_fTargetAngle = 10f;
        }

        if (g_fSetTargetAngle != 0)
        {
            m_fTargetAngle = g_fSetTargetAngle;
        }

        m_fGabAngle = FloatAbs(m_fTargetAngle - m_fStartAngle);

        m_fGabAngle = m_fGabAngle % 360;
        
        // 무기 생성
        m_gObjWeapon = Instantiate( g_WeaponPrefab, transform.position, 
                                    Quaternion.Euler(0f, 0f, m_fStartAngle) ) as GameObject;

        m_gObjWeapon.name = name;

        m_gObjWeapon.transform.localScale = g_vArrowPlaneSize;
        
        // Damage 스크립트 넣기
        m_gObjWeapon.AddComponent<DamageInfo>();

        pDamage = m_gObjWeapon.GetComponent<DamageInfo>();

        // Only the hero and the archer set a kind; other characters keep the default of
        // DamageInfo.
        if (m_iChaIndex == chaHero)
        {
            pDamage.iKind = (int)E_CharacterKind.TALISMAN;
        }

        if (m_iChaIndex == chaArcher)
        {
            pDamage.iKind = (int)E_CharacterKind.DEFENCE;
        }
        
        pDamage.iWidth  = 40;
        pDamage.iHeight = 40;
        // The carrier's name must be an integer string; it becomes the damage and was already
        // copied to the weapon's name.
        pDamage.iDamage = int.Parse(name);

        if (m_iChaIndex == chaHero)
        {
            pDamage.bSkill = true;
        }

        m_gObjWeapon.tag = "PlayerCollider";

        // The carrier itself is hidden; only the spawned weapon is seen.
        GetComponent<Renderer>().enabled = false;

        // Update does nothing until SetStart sets m_bMoveStart.
        StartCoroutine("SetStart");
	}

    // Z 깊이값을 지운다.
    Vector3 GetZeroDepthVector(Vector3 vTemp)
    {
        return new Vector3(vTemp.x, vTemp.y, 0f);
    }

    // 타겟과의 각도를 구한다.
    float GetToTargetAngle()
    {
        // Atan2 takes x before y, so 0 degrees lies along +y; subtracting from 360 reverses the
        // turn. Example: a target straight to the right gives (-d, 0), Atan2 gives -90, and 450 %
        // 360 gives 90.
        Vector3 vResult = transform.position - m_vTargetPos;

        float fResult = Mathf.Atan2(vResult.x, vResult.y) * Mathf.Rad2Deg;

        fResult = 360f - fResult;
        
        fResult = fResult % 360;

        return fResult;
    }

	void Update () 
    {
        if (CharacterInfo.g_bUpdateReturn == true)
        {
            return;
        }

        if (m_bMoveStart == false)
        {
            return;
        }

        float fLengthThis = Vector3.Distance(transform.position, m_vStart);
        // Speed grows with path length: a 500 long path moves at 350 units per second, a 1000 long
        // path at 525.
        float fMinDistToHeight = m_fTotalDist * 0.001f + 0.5f;

        // Progress as a percentage of m_fTotalDist; it can go past 100 because movement does not
        // stop there.
        float fPersentDist = fLengthThis / m_fTotalDist * 100f;       

        transform.Translate(m_vDir * m_fSpeed * fMinDistToHeight * Time.deltaTime);

        if (transform.position.x > m_fStartX + 1000f)
        {
            Destroy(m_gObjWeapon.gameObject);

            Destroy(gameObject);
        }

        // 스킬시
        if (m_gObjWeapon != null)
        {
            if (m_iChaIndex == chaHero)
            {
                if (m_gObjWeapon.transform.position.y < 100f)
                {
                    GameObject ObjNew = null;
                    GameObject ObjEffect = null;


                    // Integer Random.Range excludes the maximum, so 3 to 7 fires spawn, each
                    // offset by -100 to 100 on x.
                    int iCount = Random.Range(3, 8);

                    for (int i = 0; i < iCount; ++i)
                    {
                        ObjNew = Instantiate(Resources.Load("skill_effect/fire/prefep/feb_fire2") as GameObject,
                                             m_gObjWeapon.transform.position + new Vector3(Random.Range(-100, 101), 0f, 0f),
                                             Quaternion.Euler(0f, 180f, 0f)) as GameObject;

                        // Integer division: a weapon named 75 gives fires named 7, while their
                        // iDamage still uses the full name.
                        ObjNew.name = (int.Parse(m_gObjWeapon.name) / 10).ToString();

                        ObjNew.transform.localScale = ObjNew.transform.localScale * 7.5f;

                        ObjEffect = ObjNew.transform.FindChild("fireEf").gameObject;

                        ObjEffect.tag = "PlayerCollider";

                        ObjEffect.GetComponent<FireEffect>().KeepTag = "PlayerCollider";

                        ObjEffect.layer = 20;

                        ObjNew.GetComponent<DamageInfo>().iWidth = 20;
                        ObjNew.GetComponent<DamageInfo>().iHeight = 100;
                        ObjNew.GetComponent<DamageInfo>().iDamage = int.Parse(name);
                        ObjNew.GetComponent<DamageInfo>().bSkill = true;
                    }

                    Destroy(m_gObjWeapon.gameObject);

                    Destroy(gameObject);
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }

        if (m_gObjWeapon != null)
        {
            // The weapon rides above the carrier along m_vUp by the arc height at the current
            // progress.
            m_gObjWeapon.transform.position = transform.position + m_vUp * GetCurHeight(fPersentDist);

            if (g_fMinDistToHeight != 0)
            {
                // Scaling progress by the factor reaches the target angle sooner; a factor of 2
                // gets there at 50 percent.
                m_gObjWeapon.transform.rotation = Quaternion.Euler(0f, 0f, GetCurAngle(fPersentDist * g_fMinDistToHeight));
            }
            else
            {
                m_gObjWeapon.transform.rotation = Quaternion.Euler(0f, 0f, GetCurAngle(fPersentDist));
            }
        }
	}

    IEnumerator SetDestroy()
    {
        yield return new WaitForSeconds(0.1f);

        Destroy(m_gObjWeapon.gameObject);
        
        Destroy(gameObject);
    }

    float GetLength(float fThis, float fTarget)
    {
        if (fThis > fTarget)
        {
            return fThis - fTarget;
        }
        else if (fThis < fTarget)
        {
            return fTarget - fThis;
        }

        return 0f;
    }


    float GetCurAngle(float fPersent)
    {
        float curAngle = 0f;

        // The angle moves linearly from the start angle toward the target and is clamped once past
        // it. Example: start 60, target 20, span 40 gives 40 at 50 percent.
        curAngle = m_fStartAngle - m_fGabAngle * 0.01f * fPersent;
        
        if (curAngle < m_fTargetAngle)
        {
            curAngle = m_fTargetAngle;
        }

        return curAngle;
    }

    float GetCurHeight(float fPersent)
    {
        float     curHeight  = 0f;
        float     fTempHeight;
        float     fHeightGab; 

        // Progress is folded so the value rises over 0 to 50 percent and falls over 50 to 100.
        // Example: 70 percent gives 140, then 60.
        curHeight = fPersent * 2;

        if (curHeight > 100)
        {
            curHeight = 200 - curHeight;
        }

        // Height is H*c/100 - H*c*c/20000. At c = 100 this gives the peak of H/2; at c = 60 it
        // gives 0.42H; at 0 it gives 0.
        fTempHeight = m_fMaxHeight * 0.01f * curHeight;
        fHeightGab = curHeight * curHeight * m_fMaxHeight * 0.5f * 0.0001f;
        fTempHeight -= fHeightGab;
        
        return fTempHeight;
    }

    // Abs
    float FloatAbs(float fTemp)
    {
        if (fTemp < 0)
        {
            fTemp = fTemp * -1f;
        }

        return fTemp;
    }

    // 폴리곤을 붙일 때 찾는 함수
    Transform FindChildAll(Transform parent, string findeName)
    {
        // GetComponentsInChildren includes the parent and only active children by default; the
        // loop keeps the last match.
        Transform[] childTrans = parent.GetComponentsInChildren<Transform>();

        Transform returnTrans = null;

        foreach (Transform childtr in childTrans)
        {
            if (childtr.name.Equals(findeName))
            {
                returnTrans = childtr;
            }
        }

        return returnTrans;
    }
}
