/*
 * Component holding one hit's damage, kind, area size and skill, ice and earth flags.
 */
using UnityEngine;

public class DamageInfo : MonoBehaviour
{
  public int iDamage;
  public int iKind;
  public int iWidth;
  public int iHeight;
  public bool bSkill;
  public bool bIce;
  public bool bEarth;
}
