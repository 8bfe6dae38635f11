// Stand-in for the Google Play Games plug-in, the sign-in and achievements service: it signs nobody
// in and keeps the achievement steps it is given in memory, a count per id.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_instance;
		readonly Dictionary<string, int> m_steps = new Dictionary<string, int>();

		public static PlayGamesPlatform Instance { get { return s_instance ?? (s_instance = new PlayGamesPlatform()); } }

		/// <summary>Makes Play Games the active social platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback)
		{
			int count;
			m_steps.TryGetValue(id, out count);
			m_steps[id] = count + steps;
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games achievements:");
			foreach (KeyValuePair<string, int> a in m_steps) Debug.Log("  " + a.Key + ": " + a.Value + " steps");
		}
	}
}
