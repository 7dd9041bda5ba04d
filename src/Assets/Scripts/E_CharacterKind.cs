/// <summary>
/// 무기의 주인 종류. DamageInfo.iKind 에 넣고, 몬스터 피격음은 이 값만큼 떨어진 번호를 쓴다.
/// (0은 영웅의 물리 공격, 3은 마법사와 스킬)
/// </summary>
public enum E_CharacterKind
{
	/// <summary>
	/// 0 and 3 are already taken by the kinds named in the summary, so new kinds must avoid them.
	/// </summary>
	TALISMAN = 1,	// 영웅의 불 무기
	DEFENCE = 2,	// 아쳐의 화살
}
