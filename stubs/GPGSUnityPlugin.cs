// Stand-in for the Google Play Games plug-in's GPGSUnityPlugin, which can't be had here: no sign-in
// service is reached. Signing in always succeeds, each board keeps its best score in memory, and
// showing a board prints it.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public static class GPGSUnityPlugin
	{
		static Dictionary<string, long> s_Boards = new Dictionary<string, long>();

		public static void EnableDebugLog(bool enable) { }
		public static void StartPlay(bool debug) { Console.WriteLine("play games: started"); }
		public static void StartConnections() { Console.WriteLine("play games: connecting"); }
		public static void BeginUserInitiatedSignIn() { Console.WriteLine("play games: signed in"); }

		public static void SubmitScore(string id, long score)
		{
			if (!s_Boards.TryGetValue(id, out long best) || score > best) s_Boards[id] = score;
			Console.WriteLine("play games: submitted " + score + " to " + id);
		}

		public static void ShowLeaderboard(string id)
		{
			Console.WriteLine("play games: leaderboard " + id + (s_Boards.TryGetValue(id, out long best) ? ", best " + best : ", no scores"));
		}
	}
}
