// Stand-in for the ranking server: it keeps each player's best survival record in memory for as long
// as the program runs, and answers from what it holds. Like a server over the network it answers
// later (on its next Update), not inside the call. The best record has more kills, or as many kills in less time.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AppRankingSystem : MonoBehaviour
{
	public delegate void OnUpdateRanking(bool isError);
	public delegate void OnRankingList(bool isError, int count, int[] row, int[] rank, string[] uid, string[] nickname,
		string[] lang, int[] score, int[] wave, int[] playtime, string[] date, float[] percent);

	class Record
	{
		public string	nickname;
		public int		score;
		public int		wave;
		public int		playtime;
		public string	date;
	}

	static List<Record> s_records = new List<Record>();

	List<Action> m_answers = new List<Action>();

	static bool Better(Record a, Record b)
	{
		return a.score > b.score || (a.score == b.score && a.playtime < b.playtime);
	}

	public void UpdateRanking(string nickname, int score, int wave, int playtime, OnUpdateRanking callback)
	{
		m_answers.Add(() => {
			bool isError = Application.internetReachability == NetworkReachability.NotReachable;
			if (!isError) {
				Record rec = new Record { nickname = nickname, score = score, wave = wave, playtime = playtime, date = DateTime.Now.ToString("yyyy-MM-dd") };
				int idx = s_records.FindIndex(r => r.nickname == nickname);
				if (idx < 0) {
					s_records.Add(rec);
				}
				else if (Better(rec, s_records[idx])) {
					s_records[idx] = rec;
				}
			}
			if (callback != null) { callback(isError); }
		});
	}

	// the player's own row first, then the rows from start, at most count of them
	public void RankingList(string nickname, int start, int count, OnRankingList callback)
	{
		m_answers.Add(() => {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				if (callback != null) { callback(true, 0, new int[0], new int[0], new string[0], new string[0], new string[0], new int[0], new int[0], new int[0], new string[0], new float[0]); }
				return;
			}
			// best first; equal records keep the order they came in (a stable sort)
			List<Record> list = s_records.OrderByDescending(r => r.score).ThenBy(r => r.playtime).ToList();

			List<int> rows = new List<int>();
			int mine = list.FindIndex(r => r.nickname == nickname);
			rows.Add(mine);
			for (int i = Math.Max(0, start); i < list.Count && i < start + count; i++) { rows.Add(i); }

			int n = rows.Count;
			int[] row = new int[n], rank = new int[n], score = new int[n], wave = new int[n], playtime = new int[n];
			string[] uid = new string[n], nick = new string[n], lang = new string[n], date = new string[n];
			float[] percent = new float[n];
			for (int j = 0; j < n; j++) {
				int i = rows[j];
				Record rec = i >= 0 ? list[i] : new Record { nickname = nickname, date = "" };
				int better = i >= 0 ? list.FindAll(r => Better(r, rec)).Count : -1;
				row[j] = i + 1;
				rank[j] = better + 1;
				uid[j] = rec.nickname;
				nick[j] = rec.nickname;
				lang[j] = "";
				score[j] = rec.score;
				wave[j] = rec.wave;
				playtime[j] = rec.playtime;
				date[j] = rec.date;
				percent[j] = i >= 0 ? rank[j] * 100f / list.Count : 0f;
			}
			if (callback != null) { callback(false, n, row, rank, uid, nick, lang, score, wave, playtime, date, percent); }
		});
	}

	void Update()
	{
		if (m_answers.Count == 0) { return; }
		List<Action> answers = m_answers;
		m_answers = new List<Action>();
		foreach (Action answer in answers) {
			answer();
		}
	}
}
