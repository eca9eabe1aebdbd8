// Stand-in for UnityEngine.Social, UnityEngine.SocialPlatforms (ILocalUser, IAchievement) and
// UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform: sign-in is not rebuilt, so the user is never signed in;
// reports answer false and are logged, the platform UIs show nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	internal class LocalUser : ILocalUser
	{
		/// <summary>
		/// The callback always gets false, so nobody is ever signed in here; Unity's own social
		/// platforms can report success.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static readonly ILocalUser s_rLocalUser = new LocalUser();

		public static ILocalUser localUser { get { return s_rLocalUser; } }

		/// <summary>
		/// Always hands back an empty array.
		/// </summary>
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
				callback(new IAchievement[0]);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture) + "): not signed in");
			if (callback != null)
				callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore(" + score + ", " + board + "): not signed in");
			if (callback != null)
				callback(false);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI: not signed in");
		}
	}
}
