/*
 * Handles a collectable coin. When enabled it plays its idle clip. While the bonus game runs, each
 * frame checks whether the hero is within 75 units on both axes. CheckPos is a horizontal-only
 * test that callers use to collect the coin and learn whether it was collected. Either path plays
 * the event clip, schedules the coin's destruction, shows a "+1" popup, adds one to the stored
 * GoldCount and plays the coin sound.
 */
using UnityEngine;
using System.Collections;

//코인에 관련된 스크립트.
public class CoinManager : MonoBehaviour
{
    /// <summary>
    /// Fetched again on every enable, so a re-enabled coin restarts its idle clip.
    /// </summary>
    private Animation ani;
    private Transform hero;

    /// <summary>
    /// Set on the first collection. Both checks return early after that, so gold is added at most
    /// once while the destroy coroutine is still waiting.
    /// </summary>
    private bool bHit;

    void OnEnable()
    {
        ani = this.GetComponent<Animation>();
        ani.clip = ani.GetClip("idle");
        ani.Play();
    }

    void Start()
    {
        // The hero is looked up by object name once. Both distance checks read it, so they rely on
        // Start having run.
        hero = GameObject.Find("0_Player").transform;
    }

    void Update()
    {
        if(InGameManager.BonusGameRun)
            BonusGameCoinCheckPos();
    }
    void BonusGameCoinCheckPos()
    {
        if(bHit)
            return;
        // Each coordinate is cast to int before subtracting, which truncates toward zero. For
        // example, coin x 10.9 and hero x -0.5 give 10 - 0 = 10.
        int iPosX = (int)this.transform.position.x - (int)hero.position.x;
        int iPosY = (int)this.transform.position.y - (int)hero.position.y;
        if(iPosX < 0)
            iPosX = iPosX*-1;
        if(iPosY < 0)
            iPosY = iPosY*-1;

        // Both axis gaps must be under 75, which makes the pickup area a square around the coin.
        if(iPosX < 75 && iPosY < 75)
        {
            ani.clip = ani.GetClip("event");
            ani.Play();
            // The coin is destroyed 0.025 seconds before the event clip would end.
            StartCoroutine(SetDestroy(ani.clip.length - 0.025f));
            ShowDamageText(1);
            // The gold count is stored as a string, so it is parsed, incremented and written back.
            // A non-numeric stored value makes int.Parse throw.
            int irecvGold = int.Parse(PlayerprefManager.GetValue("GoldCount"));                   //리시브 골드 획득...
            PlayerprefManager.SetValue("GoldCount", (irecvGold + 1).ToString());
            PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_mon_q_coin, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
            bHit = true;
        }
    }

    /// <summary>
    /// Checks only the x gap. Returns true only on the call that collects the coin, and false after
    /// that.
    /// </summary>
    public bool CheckPos()
    {
        if(bHit)
            return false;
        int iPosX = (int)this.transform.position.x - (int)hero.position.x;
        if(iPosX < 0)
            iPosX = iPosX*-1;
        if(iPosX < 75)
        {
            ani.clip = ani.GetClip("event");
            ani.Play();
            StartCoroutine(SetDestroy(ani.clip.length - 0.025f));
            ShowDamageText(1);
            int irecvGold = int.Parse(PlayerprefManager.GetValue("GoldCount"));                   //리시브 골드 획득...
            PlayerprefManager.SetValue("GoldCount", (irecvGold + 1).ToString());
            PlayerprefManager.scSp.SoundPlayOneshot(ConstList.SL_mon_q_coin, PlayerPrefs.GetFloat("EffectVolume", 0.8f));
            bHit = true;
            return true;
        }
        return false;
    }

    private IEnumerator SetDestroy(float wait)
    {
        yield return new WaitForSeconds(wait);
        Destroy(gameObject);
    }
 
    /// <summary>
    /// Spawns the popup 120 units above the coin. In low-level rendering it is a TextMesh tinted
    /// yellow (1,1,0,1); otherwise it is an image-number prefab whose numManager gets the value.
    /// </summary>
    private void ShowDamageText(int iDamage)
    {
        GameObject text = null;

        if(PlayerprefManager.bLowLevelRender)
        {
            text = Instantiate(Resources.Load("_Prefab/UI/_CharacterInfo/TextDamage") as GameObject, transform.position + new Vector3(0, 120, 0), Quaternion.identity) as GameObject;
            text.GetComponent<TextMesh>().text = "+ " + iDamage.ToString();
            text.renderer.material.color = new Color(1, 1, 0, 1);
        }
        else
        {
            //전용폰트 사용
            text = Instantiate(Resources.Load("_Prefab/UI/_InGameImgNum/ImgNumGetGold") as GameObject, transform.position + new Vector3(0, 120, 0), Quaternion.identity) as GameObject;
            text.GetComponent<numManager>().numValue = iDamage;
        }
    }
}
