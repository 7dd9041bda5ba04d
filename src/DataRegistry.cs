/*
 * Keeps no cache: each GetValue parses the current slot's whole string into an ordinally sorted
 * map, and each SetValue does the same, changes one key and rewrites every pair, so pairs are
 * stored in key order. DeleteSlot takes its slot number directly, not m_iCurSlot.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 세이브 슬롯 저장소. 슬롯마다 PlayerPrefs 문자열 하나("SaveSlot0" ~ "SaveSlot2")에
/// "키=값|키=값" 으로 저장한다. SetSlot으로 고른 슬롯을 PlayerprefManager.GetValue/SetValue가 쓴다.
/// </summary>
public class DataRegistry
{
	private static int m_iCurSlot = 0;

	public static void SetSlot(int iSlot)
	{
		m_iCurSlot = iSlot;
	}

	/// <summary>
	/// 그 슬롯의 저장값을 모두 지운다.
	/// </summary>
	public static void DeleteSlot(int iSlot)
	{
		PlayerPrefs.DeleteKey(SlotKey(iSlot));
	}

	public static string GetValue(string szKey, string szDefault)
	{
		string szValue;
		return Load().TryGetValue(szKey, out szValue) ? szValue : szDefault;
	}

	public static void SetValue(string szKey, string szValue)
	{
		SortedDictionary<string, string> values = Load();
		values[szKey] = szValue;

		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> kv in values)
		{
			if (sb.Length > 0)
				sb.Append('|');
			sb.Append(kv.Key).Append('=').Append(kv.Value);
		}
		PlayerPrefs.SetString(SlotKey(m_iCurSlot), sb.ToString());
	}

	private static string SlotKey(int iSlot)
	{
		return "SaveSlot" + iSlot;
	}

	private static SortedDictionary<string, string> Load()
	{
		SortedDictionary<string, string> values = new SortedDictionary<string, string>(System.StringComparer.Ordinal);
		foreach (string szPair in PlayerPrefs.GetString(SlotKey(m_iCurSlot), "").Split('|'))
		{
			int i = szPair.IndexOf('=');
			// An empty slot splits into one empty piece, which i > 0 drops. The value is
			// everything after the first '=', so "a=b=c" reads as key a with value "b=c".
			if (i > 0)
				values[szPair.Substring(0, i)] = szPair.Substring(i + 1);
		}
		return values;
	}
}
