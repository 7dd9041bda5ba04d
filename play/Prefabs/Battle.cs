// The battle's prefabs: the party (0_Player .. 4_Book), the monsters under _Prefab/EnemySave/ with their coin, stone and
// shots, the hero's and archer's shots, the skills' and units' effects and the floating numbers; each root with the game
// components it carries and the named children the code looks up.
using System;
using UnityEngine;

namespace Play
{
	public static partial class Prefabs
	{
		/// <summary>The monster prefabs under _Prefab/EnemySave/ that fight (Unit_default's load names).</summary>
		static readonly string[] s_enemies =
		{
			"Enemy_a", "Enemy_b", "Enemy_c", "Enemy_cc", "Enemy_ccc", "Enemy_d", "Enemy_e", "Enemy_f", "Enemy_g", "Enemy_h",
			"Enemy_i", "Enemy_j", "Enemy_k", "Enemy_l", "Enemy_m", "Enemy_n", "Enemy_o", "Enemy_p", "Enemy_s",
		};

		static partial void BattlePrefabs()
		{
			string[] characters = { "0_Player", "1_Swordman", "2_Archer", "3_Wizard", "4_Book" };
			foreach (string name in characters)
				s_list["_Prefab/CharacterSave/" + name] = () => Character(name);
			foreach (string name in s_enemies)
				s_list["_Prefab/EnemySave/" + name] = () => Enemy(name);
			s_list["_Prefab/EnemySave/feb_coin"] = () => With(Prefab("feb_coin", typeof(CoinManager)), typeof(Animation));
			s_list["_Prefab/EnemySave/Enemy_r"] = () => With(Prefab("Enemy_r", typeof(StonManager)), typeof(Animation));
			s_list["_Prefab/EnemySave/Enemy_c_missile"] = () =>
			{
				GameObject go = Prefab("Enemy_c_missile", typeof(missile));
				missile shot = go.GetComponent<missile>();
				shot.MoveToTarget = true;
				shot.TargetAngle = true;
				shot.g_fSpeed = 400f;
				shot.szDestroy = "EnemyCollider";
				return go;
			};
			s_list["_Prefab/EnemySave/Enemy_l_Atk"] = () => Prefab("Enemy_l_Atk", typeof(EnemyTargetWeapon));
			// the hero's fire shot and the archer's arrows: the shot carries the weapon along its arc
			s_list["_Prefab/Bullet/Atk0"] = () => With(Prefab("Atk0", typeof(TargetWeapon)), typeof(MeshRenderer));
			s_list["_Prefab/Bullet/Atk2"] = () =>
			{
				GameObject go = With(Prefab("Atk2", typeof(TargetWeapon)), typeof(MeshRenderer));
				go.GetComponent<TargetWeapon>().g_fSetMaxHeightMinRate = 0.2f;
				return go;
			};
			s_list["character/cha3/prefep/feb_cha3_energybolt"] = () => Prefab("feb_cha3_energybolt");
			s_list["character/cha4/prefep/feb_cha4_eff01"] = () => With(Prefab("feb_cha4_eff01"), typeof(Animation));
			s_list["character/cha4/prefep/feb_cha4_eff02"] = () =>
			{
				GameObject go = Prefab("feb_cha4_eff02");
				With(Child(go, "feb_cha4_eff2"), typeof(Animation));
				return go;
			};
			s_list["skill_effect/fire/prefep/feb_fire2"] = () =>
			{
				GameObject go = Prefab("feb_fire2", typeof(DamageInfo));
				With(Child(go, "fireEf", typeof(FireEffect)), typeof(MeshRenderer));
				return go;
			};
			// the skills: their animation times the hit and lasts past the moment the hit box comes on (1.0 s for the
			// icebolt and the meteor); the icebolt hits with three of its pieces
			foreach (string path in new[] { "skill_effect/icebolt/prefep/feb_icebolt", "skill_effect/earthquake/prefep/feb_earthquake", "skill_effect/meteor/prefep/feb_meteor" })
				s_list[path] = () =>
				{
					GameObject go = With(Prefab(path.Substring(path.LastIndexOf('/') + 1)), typeof(Animation));
					go.GetComponent<Animation>().clip = new AnimationClip { name = go.name, length = 1.5f };
					if (go.name == "feb_icebolt")
						foreach (string piece in new[] { "msh_icebolt3", "msh_icebolt6", "msh_icebolt19" })
							Child(go, piece);
					return go;
				};
			foreach (string path in new[] { "skill_effect/ice/prefep/feb_ice", "ImgCri" })
				s_list[path] = () => Prefab(path.Substring(path.LastIndexOf('/') + 1));
			foreach (string path in new[] { "ui_ani/heal/prefep/feb_ui_heal", "ui_ani/levelup/prefep/feb_levelup" })
				s_list[path] = () => With(Prefab(path.Substring(path.LastIndexOf('/') + 1)), typeof(Animation));
			s_list["ui_ani/start/prefep/feb_ui_start"] = () =>
			{
				GameObject go = Prefab("feb_ui_start");
				With(Child(go, "msh_ui_start"), typeof(Animation));
				return go;
			};
			s_list["_Prefab/UI/_CharacterInfo/TextLevel"] = () => With(Prefab("TextLevel"), typeof(TextMesh));
			s_list["_Prefab/UI/_CharacterInfo/HpBar"] = () => Prefab("HpBar", typeof(AuiSprite));
			s_list["_Prefab/UI/_CharacterInfo/ChaMsgBoard"] = () => Prefab("ChaMsgBoard", typeof(AuiSprite));
			s_list["_Prefab/UI/_CharacterInfo/ChaMsgImgText"] = () => Prefab("ChaMsgImgText", typeof(AuiSprite));
			s_list["_Prefab/UI/_CharacterInfo/TextDamage"] = () => With(Prefab("TextDamage", typeof(TextDamage)), typeof(TextMesh), typeof(MeshRenderer));
			foreach (string name in new[] { "ImgNumGetGold", "ImgNumHeal", "ImgNumMonDam", "ImgNumMonDamCri", "ImgNumkidDam" })
				s_list["_Prefab/UI/_InGameImgNum/" + name] = () => Prefab(name, typeof(numManager));
			s_list["_Prefab/UI/DropItemBlock"] = () => Prefab("DropItemBlock", typeof(DropItemBlock));

		}

		/// <summary>A unit of the party: its script, its animations, the weapon bone its shots start from.</summary>
		static GameObject Character(string name)
		{
			GameObject go = With(Prefab(name, typeof(CharacterManager)), typeof(Animation));
			Child(go, "bn_weapon");
			CharacterManager unit = go.GetComponent<CharacterManager>();
			unit.m_gObjEnemy = null;
			unit.g_gObjFrontCharacter = null;
			unit.g_iChaMsgIdxKor = unit.g_iChaMsgIdxEng = unit.g_iChaMsgIdxJpn = new[] { 0, 1, 2 };
			return go;
		}

		/// <summary>A monster: its script, its animations (walk and run loop), its centre and the hit box its area attacks use.</summary>
		static GameObject Enemy(string name)
		{
			GameObject go = With(Prefab(name, typeof(EnemyManager)), typeof(Animation));
			Animation clips = go.GetComponent<Animation>();
			clips["walk0"].wrapMode = clips["run0"].wrapMode = WrapMode.Loop;
			Child(go, "center").transform.localPosition = new Vector3(0f, 80f, 0f);
			With(Child(go, "hit"), typeof(MeshRenderer));
			EnemyManager enemy = go.GetComponent<EnemyManager>();
			enemy.m_gObjEnemy = null;
			enemy.g_szHitPositionName = new[] { "hit" };
			enemy.g_fWidth = 120f;
			enemy.g_fHeight = 160f;
			return go;
		}
	}
}
