/*
 * Holds only named sound numbers, spaced by category: music from 0, UI from 20, intro lines from
 * 40, character lines from 50, character actions from 70, skills from 95, monster damage from 100
 * and monsters from 110. Numbers reached by adding to a base have no constant of their own, so
 * several unnamed numbers inside a block still belong to it.
 */
using UnityEngine;

/// <summary>
/// 사운드 번호 목록. SoundPlayer가 이 번호로 효과음과 배경음을 찾는다.
/// 번호를 더해서 쓰는 것(전투 음악 1~5, 실패 1~2, 카드 결과 0~4, 대사, 피격음)은 번호가 이어져 있다.
/// </summary>
public class ConstList
{
	// 배경음
	public const int SL_bgm_title				= 0;
	public const int SL_bgm_map					= 1;
	public const int SL_bgm_inven				= 2;
	public const int SL_bgm_bossmap				= 3;
	public const int SL_bgm_Running				= 4;
	/// <summary>
	/// Battle music N (1..5) is SL_bgm_battle1 + N - 1, so N = 4 gives 5 + 3 = 8, the unnamed
	/// number between battle 3 and battle 5.
	/// </summary>
	public const int SL_bgm_battle1				= 5;
	// 6: 전투 음악 2
	public const int SL_bgm_battle3				= 7;
	// 8: 전투 음악 4
	public const int SL_bgm_battle5				= 9;
	public const int SL_bgm_success				= 10;
	/// <summary>
	/// Fail 2 is SL_bgm_fail1 + 1 = 12, and 13 is already the level-up music, so a third fail track
	/// would collide with it.
	/// </summary>
	public const int SL_bgm_fail1				= 11;
	// 12: 실패 2
	public const int SL_bgm_levelup				= 13;
	public const int SL_teller_bgm				= 14;

	// UI
	public const int SL_TitleCampaign			= 20;
	public const int SL_TitleSurvival			= 21;
	public const int SL_uiBtClickBuy			= 22;
	public const int SL_ingameStart				= 23;
	public const int SL_teller_intro			= 24;
	public const int SL_teller_button			= 25;
	public const int SL_teller_flip				= 26;
	/// <summary>
	/// Card result n (0..4) is SL_teller_good0 + n, giving 27..31; result 4 lands on 31, the last
	/// number before the intro lines start at 40.
	/// </summary>
	public const int SL_teller_good0			= 27;
	// 28 ~ 31: 천사 카드 1 ~ 4장

	// 인트로 대사
	public const int SL_intro_ment1				= 40;
	public const int SL_intro_ment2				= 41;
	public const int SL_intro_ment3				= 42;
	public const int SL_intro_ment4				= 43;
	public const int SL_intro_ment5				= 44;
	public const int SL_intro_ment6				= 45;
	public const int SL_intro_ment7				= 46;
	public const int SL_intro_ment8				= 47;
	public const int SL_intro_ment_D			= 48;

	// 캐릭터 대사 (캐릭터마다 3개)
	public const int SL_say_hero_comeon			= 50;
	public const int SL_say_tanker_poop			= 53;
	public const int SL_say_archer_boring		= 56;
	public const int SL_say_mage_sleepy			= 59;

	// 캐릭터
	public const int SL_hero_atk_fire			= 70;
	public const int SL_hero_atk_ice			= 71;
	public const int SL_hero_atk_physcal		= 72;
	public const int SL_hero_run				= 73;
	public const int SL_hero_jump				= 74;
	public const int SL_hero_Doublejump			= 75;
	public const int SL_hero_damage				= 76;
	public const int SL_hero_death				= 77;
	public const int SL_tanker_atk				= 78;
	public const int SL_tanker_run				= 79;
	public const int SL_tanker_damage			= 80;
	public const int SL_tanker_death			= 81;
	public const int SL_archer_atk				= 82;
	public const int SL_archer_damage			= 83;
	public const int SL_archer_death			= 84;
	public const int SL_mage_atk				= 85;
	public const int SL_mage_damage				= 86;
	public const int SL_mage_death				= 87;
	public const int SL_shaman_atk				= 88;
	public const int SL_shaman_walk				= 89;
	public const int SL_shaman_damage			= 90;
	public const int SL_shaman_death			= 91;

	// 스킬
	public const int SL_skill_heal				= 95;
	public const int SL_skill_blizzard			= 96;
	public const int SL_skill_earth				= 97;
	public const int SL_skill_meteor			= 98;

	// 몬스터 피격음: 불 + 공격 종류(불, 얼음, 물리), 얼음 + E_CharacterKind
	public const int SL_mon_damage_hero_fire	= 100;
	/// <summary>
	/// The ice base is fire + 1, so ice offsets start inside the fire range: both 101 + 1 and 100 +
	/// 2 are 102.
	/// </summary>
	public const int SL_mon_damage_hero_ice		= 101;
	// 102 ~ 104

	// 몬스터
	public const int SL_mon_a_attack			= 110;
	public const int SL_mon_a_move				= 111;
	public const int SL_mon_a_death				= 112;
	public const int SL_mon_b_attack			= 113;
	public const int SL_mon_b_move				= 114;
	public const int SL_mon_b_death				= 115;
	public const int SL_mon_c_attack			= 116;
	public const int SL_mon_c_move				= 117;
	public const int SL_mon_c_death				= 118;
	public const int SL_mon_d_attack			= 119;
	public const int SL_mon_d_move				= 120;
	public const int SL_mon_d_death				= 121;
	public const int SL_mon_e_attack1			= 122;
	public const int SL_mon_e_attack2			= 123;
	public const int SL_mon_e_move				= 124;
	public const int SL_mon_e_death				= 125;
	public const int SL_mon_f_move				= 126;
	public const int SL_mon_f_bomb				= 127;
	public const int SL_mon_g_attack			= 128;
	public const int SL_mon_g_move				= 129;
	public const int SL_mon_g_death				= 130;
	public const int SL_mon_h_attack			= 131;
	public const int SL_mon_h_move				= 132;
	public const int SL_mon_h_death				= 133;
	public const int SL_mon_i_attack1			= 134;
	public const int SL_mon_i_attack2			= 135;
	public const int SL_mon_i_idle				= 136;
	public const int SL_mon_i_death				= 137;
	public const int SL_mon_j_attack1			= 138;
	public const int SL_mon_j_attack2			= 139;
	public const int SL_mon_j_move				= 140;
	public const int SL_mon_j_death				= 141;
	public const int SL_mon_k_attack			= 142;
	public const int SL_mon_k_move				= 143;
	public const int SL_mon_k_death				= 144;
	public const int SL_mon_l_attack			= 145;
	public const int SL_mon_l_move				= 146;
	public const int SL_mon_l_death				= 147;
	public const int SL_mon_m_attack			= 148;
	public const int SL_mon_m_move				= 149;
	public const int SL_mon_m_death				= 150;
	public const int SL_mon_n_attack			= 151;
	public const int SL_mon_n_move				= 152;
	public const int SL_mon_n_death				= 153;
	public const int SL_mon_o_attack1			= 154;
	public const int SL_mon_o_attack2			= 155;
	public const int SL_mon_o_move				= 156;
	public const int SL_mon_o_death				= 157;
	public const int SL_mon_p_attack1			= 158;
	public const int SL_mon_p_attack2			= 159;
	public const int SL_mon_p_move				= 160;
	public const int SL_mon_p_death				= 161;
	public const int SL_mon_q_coin				= 162;
	public const int SL_mon_r_move				= 163;
	public const int SL_mon_r_death				= 164;
}
