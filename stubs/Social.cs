// Stand-in for the platform's sign-in, leaderboard and achievement service (Unity's Social API). There is no
// server: sign-in always succeeds for one local user, scores and achievements are kept in memory for the run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        string userName { get; }
        string id { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        string userID { get; }
        string formattedValue { get; }
        DateTime date { get; }
    }

    public interface IAchievement
    {
        string id { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string userName => "Local Player";
            public string id => "local";
            public bool underage => false;
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        sealed class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue => value.ToString();
            public DateTime date { get; set; }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();
        static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        internal static void Reset() { user = new LocalUser(); boards.Clear(); achievements.Clear(); }

        public static ILocalUser localUser => user;

        /// <summary>Keeps each user's best score on the board.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback(false); return; }
            if (!boards.TryGetValue(board, out var list)) boards[board] = list = new List<Score>();
            var mine = list.FirstOrDefault(s => s.userID == user.id);
            if (mine == null) list.Add(new Score { userID = user.id, value = score, date = DateTime.Now });
            else if (score > mine.value) { mine.value = score; mine.date = DateTime.Now; }
            callback(true);
        }

        /// <summary>The board's scores, best first.</summary>
        public static void LoadScores(string board, Action<IScore[]> callback) =>
            callback(boards.TryGetValue(board, out var list) ? list.OrderByDescending(s => s.value).ToArray<IScore>() : new IScore[0]);

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated) { callback(false); return; }
            if (!achievements.TryGetValue(achievementID, out var a)) achievements[achievementID] = a = new Achievement { id = achievementID };
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            callback(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) => callback(achievements.Values.ToArray<IAchievement>());

        /// <summary>
        /// Logs every board, best score first with ranks counted from 1, whereas Unity opens the
        /// platform's leaderboard view.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            Debug.Log("[leaderboards]" + (boards.Count == 0 ? " no scores yet" : ""));
            foreach (var b in boards)
            {
                int rank = 1;
                foreach (var s in b.Value.OrderByDescending(s => s.value)) Debug.Log($"  {b.Key} #{rank++} {s.userID} {s.formattedValue}");
            }
        }

        /// <summary>
        /// Logs each achievement's id and highest reported progress, whereas Unity opens the
        /// platform's achievements view.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            Debug.Log("[achievements]" + (achievements.Count == 0 ? " none yet" : ""));
            foreach (var a in achievements.Values) Debug.Log($"  {a.id} {a.percentCompleted}%");
        }
    }

    /// <summary>Stand-in for the ad network's component: no ads, it only says where one would show.</summary>
    public class AdStandIn : MonoBehaviour
    {
        void startAd() => Debug.Log("[ad] a banner ad would show here");
        void showAd() => Debug.Log("[ad] a full-screen ad would show here");
    }
}
