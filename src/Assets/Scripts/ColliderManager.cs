/*
 * Does box-overlap hit detection between attack colliders and characters, finding every
 * participant by tag search into static arrays. CheckCollision runs forever as a coroutine and
 * waits a frame per pass. Each pass refreshes the arrays and tests only one player collider
 * against all enemies, then one enemy collider against all players. A round-robin index chooses
 * which collider is tested and wraps when it reaches the array length. A collider that hits is
 * untagged or destroyed, so the next tag search no longer finds it and it cannot hit again.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 콜리젼 처리.
/// 플레이어 콜리더와 적 캐릭터의 충돌, 적 콜리더와 플레이어 캐릭터의 충돌 처리 등. 공통해서 사용되는 것 들.
/// </summary>
public class ColliderManager : MonoBehaviour
{
    /// <summary>
    /// Refreshed by ResetPlayer at the start of the enemy-attack half of every pass, so it never
    /// holds stale characters for long.
    /// </summary>
    public static GameObject[] PlayerCharacter = null;                       //적과 충돌 처리를 위해 플레이어로 태그 붙은 오브젝트 저장
    public static GameObject[] EnemyCharacter;                               //플레이어가 때릴 오브젝트 저장

    public static GameObject[] PlayerCollider;                               //플레이어 콜리더! 모든 플레이어 콜라이더
    public static GameObject[] EnemyCollider;                                //적 콜리더 모든 적 콜라이더.

    /// <summary>
    /// Round-robin position into PlayerCollider, kept across passes. If the array shrinks below it,
    /// that pass tests nothing and the index wraps to 0.
    /// </summary>
    public static int g_iPlayerColliderIndex = 0;
    public static int g_iEnemyColliderIndex = 0;

    void Start()
    {
    }

    void Update()
    {
    }
    public static void ResetPlayer()
    {
        PlayerCharacter = GameObject.FindGameObjectsWithTag("Player");              //캐릭터 스크립트 없어서 플레이어 태그로 처리
    }

    public static void ResetPlayerCollider()
    {
        PlayerCollider = GameObject.FindGameObjectsWithTag("PlayerCollider");
    }

    public static void ResetEnemy()
    {
        EnemyCharacter = GameObject.FindGameObjectsWithTag("Enemy");
    }

    public static void ResetEnemyCollider()
    {
        EnemyCollider = GameObject.FindGameObjectsWithTag("EnemyCollider");
    }

    //target과 overcol의 충동검사.
    public static bool RectInRect(Vector3 vPointPos, float fPointW, float fPointH, Vector3 vTargetPos, float fTarW, float fTarH)
    {
        // The ternaries already produce the absolute gap on each axis.
        float fLengX = vPointPos.x > vTargetPos.x ? vPointPos.x - vTargetPos.x : vTargetPos.x - vPointPos.x;
        float fLengY = vPointPos.y > vTargetPos.y ? vPointPos.y - vTargetPos.y : vTargetPos.y - vPointPos.y;

        if(fLengX < 0)
        {
            fLengX *= -1;
        }
        if(fLengY < 0)
        {
            fLengY *= -1;
        }


        // Boxes are centred on their positions and overlap when the centre gap is no more than
        // half the summed sizes, with touching counting as a hit. For example, widths 100 and 60
        // allow a gap up to 80 on x.
        if(fLengX > fPointW*0.5f + fTarW*0.5f)
            return false;
        if(fLengY > fPointH*0.5f + fTarH*0.5f)
            return false;

        return true;
    }
    /// <summary>
    /// Tests whether the point lies inside a box of the given width and height centred on the
    /// target, with edges counting as inside.
    /// </summary>
    public static bool PointInRect(Vector3 vPointPos, Vector3 vTargetPos, float fLengWidth, float fLengHeight)
    {
        float fLengX = vPointPos.x > vTargetPos.x ? vPointPos.x - vTargetPos.x : vTargetPos.x - vPointPos.x;
        float fLengY = vPointPos.y > vTargetPos.y ? vPointPos.y - vTargetPos.y : vTargetPos.y - vPointPos.y;

        if(fLengX < 0)
        {
            fLengX *= -1;
        }
        if(fLengY < 0)
        {
            fLengY *= -1;
        }

        if(fLengX > fLengWidth*0.5f)
            return false;
        if(fLengY > fLengHeight*0.5f)
            return false;

        return true;
    }

    //콜리전 처리.
    public static IEnumerator CheckCollision()
    {
        int i = 0;
        int j = 0;
        float fW = 0, fH = 0;
        int iIndex = 0;

        bool bCollision = false;
        bool bHitAll = false;
        // Placeholder sizes; each collider's own data overwrites them before use.
        int iColWidth = 100;
        int iColHeight = 100;
        int iDamage = 0;        //공유해서 텍스트 보여줌. 플레이어나 적 모두.
        int iSndIndex = 0;
        bool bIce = false;
        bool bEarth = false;

        DamageInfo scDamageInfo = null;
        while(true)
        {
            // Yielding a plain value waits one frame, so a single pass runs per frame.
            yield return 4;

            Vector3 vPoint = new Vector3(0, 0, 0);
            Vector3 vTarget = new Vector3(0, 0, 0);
            bool bSkill = false;

            //플레이어가 때리는 오브젝트. 콜리젼이 플레이어 콜리젼이 적을 때림.
            ResetPlayerCollider();
            ResetEnemy();

            for(i = 0; i < PlayerCollider.Length; i++)
            {
                // Only the collider at the round-robin index is tested. With 3 player colliders,
                // each one is checked on every third pass.
                if(i != g_iPlayerColliderIndex)
                {
                    continue;
                }

                vPoint = PlayerCollider[i].transform.position;
                // The attack's damage, box size, sound kind and ice/earth flags come from the
                // DamageInfo on the collider's root object.
                scDamageInfo = PlayerCollider[i].transform.root.GetComponent<DamageInfo>();
                bSkill = scDamageInfo.bSkill;
                iDamage = scDamageInfo.iDamage;
                iColWidth = scDamageInfo.iWidth;
                iColHeight = scDamageInfo.iHeight;
                iSndIndex = scDamageInfo.iKind;
                bIce = scDamageInfo.bIce;
                bEarth = scDamageInfo.bEarth;

                bCollision = false;
                for(j = 0; j < EnemyCharacter.Length; j++)
                {
                    vTarget = EnemyCharacter[j].GetComponent<EnemyManager>().g_gObjCenter.transform.position;

                    fW = EnemyCharacter[j].GetComponent<EnemyManager>().g_fWidth;
                    fH = EnemyCharacter[j].GetComponent<EnemyManager>().g_fHeight;

                    if(RectInRect(vPoint, iColWidth, iColHeight, vTarget, fW, fH))
                    {
                        // Skill colliders survive the hit and are untagged below, while normal
                        // attacks are destroyed on contact. In both cases the break means only the
                        // first overlapping enemy in array order takes damage.
                        if(bSkill == true)
                        {
                            bCollision = true;
                        }
                        else
                        {
                            Destroy(PlayerCollider[i].gameObject);
                        }

                        //체력닳게
                        EnemyCharacter[j].GetComponent<EnemyManager>().SetDamage(-1, iDamage, iSndIndex, bIce, bEarth);
                        break;
                    }
                }


                if(bCollision == true)
                {
                    PlayerCollider[i].tag = "Untagged";
                }
            }
            // The index advances every pass, even when no collider matched it.
            g_iPlayerColliderIndex++;
            if(g_iPlayerColliderIndex >= PlayerCollider.Length)
            {
                g_iPlayerColliderIndex = 0;
            }



            //적이 때리는 콜라이더. 콜라이더 충돌이 플레이어를 검사해야함.
            ResetEnemyCollider();
            ResetPlayer();

            for(i = 0; i < EnemyCollider.Length; i++)
            {
                if(i != g_iEnemyColliderIndex)
                {
                    continue;
                }

                iIndex = -1;

                vPoint = EnemyCollider[i].transform.position;
                // An enemy collider scaled below 1 on x is skipped, but the index still moves on,
                // so it waits its next turn.
                if(EnemyCollider[i].transform.localScale.x < 1)
                {
                    continue;
                }
                // When the root has no EnemyManager, -1 is passed to SetDamage as the attacker
                // index.
                if(EnemyCollider[i].transform.root.GetComponent<EnemyManager>())
                {
                    iIndex = EnemyCollider[i].transform.root.GetComponent<EnemyManager>().g_iIndex;
                }

                bCollision = false;
                // The collider's settings are packed into its name, separated by '^'. The first
                // field "HitOne" marks a single-target hit and anything else hits all. Fields 1 to
                // 3 are width, height and damage as integers; for example, "HitOne^80^60^5" gives
                // an 80x60 box dealing 5. Fewer fields or non-numbers throw.
                string[] stArrSplitData = EnemyCollider[i].name.Split('^');
                bHitAll = stArrSplitData[0].Trim().Equals("HitOne") ? false : true;
                iColWidth = int.Parse(stArrSplitData[1].Trim());
                iColHeight = int.Parse(stArrSplitData[2].Trim());
                iDamage = int.Parse(stArrSplitData[3].Trim());

                for(j = 0; j < PlayerCharacter.Length; j++)
                {
                    vTarget = PlayerCharacter[j].transform.position;

                    fW = PlayerCharacter[j].GetComponent<CharacterManager>().g_fWidth;
                    fH = PlayerCharacter[j].GetComponent<CharacterManager>().g_fHeight;

                    if(RectInRect(vPoint, iColWidth, iColHeight, vTarget, fW, fH))
                    {
                        //체력닳게
                        PlayerCharacter[j].GetComponent<CharacterManager>().SetDamage(iDamage, iIndex);
                        bCollision = true;

                        // A single-target collider stops at the first overlapping player. A
                        // hit-all collider goes on to damage every overlapping player. Either way
                        // it is untagged once anything is hit.
                        if(bHitAll == false)
                        {
                            EnemyCollider[i].tag = "Untagged";
                            break;
                        }
                    }
                }
                if(bCollision == true)
                {
                    EnemyCollider[i].tag = "Untagged";
                }
            }


            g_iEnemyColliderIndex++;
            if(g_iEnemyColliderIndex >= EnemyCollider.Length)
            {
                g_iEnemyColliderIndex = 0;
            }
        }
    }
    /// <summary>
    /// Only characters are gathered here; the collider arrays are filled inside each CheckCollision
    /// pass.
    /// </summary>
    public static void Init()                                   //캐릭터, 콜라이더 태그 가진 오브젝트 찾음.
    {
        ResetPlayer();
        ResetEnemy();
    }
}
