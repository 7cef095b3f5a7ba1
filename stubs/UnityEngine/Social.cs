// Engine stand-in (not Unity), Game Center part: a sign-in service is not rebuilt. It signs in a
// local player, knows the achievements that the host adds, answers at once and keeps all in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal class Achievement : IAchievementDescription
        {
            internal double mPercent;

            internal Achievement(string id, string title)
            {
                this.id = id;
                this.title = title;
            }

            public string id { get; private set; }
            public string title { get; private set; }
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        internal static readonly List<Achievement> Achievements = new List<Achievement>();
        private static readonly Dictionary<string, List<long>> sScores = new Dictionary<string, List<long>>();
        private static readonly ILocalUser sLocalUser = new LocalUser();

        public static ILocalUser localUser { get { return sLocalUser; } }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(Achievements.ToArray());
        }

        /// <summary>Answers false for an id it does not know.</summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement found = Achievements.Find(a => a.id == achievementID);
            if (found != null) found.mPercent = progress;
            if (callback != null) callback(found != null);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!sScores.ContainsKey(board)) sScores[board] = new List<long>();
            sScores[board].Add(score);
            if (callback != null) callback(true);
        }

        public static void ShowAchievementsUI()
        {
            foreach (Achievement achievement in Achievements)
            {
                Console.WriteLine("achievement " + achievement.id + " \"" + achievement.title + "\": " + achievement.mPercent + "%");
            }
        }

        /// <summary>
        /// Prints each board's scores in the order reported, where Unity opens the platform's
        /// leaderboard view.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboards:");
            foreach (KeyValuePair<string, List<long>> board in sScores)
            {
                Console.WriteLine("  " + board.Key + ": " + string.Join(", ", board.Value.ConvertAll(s => s.ToString()).ToArray()));
            }
        }
    }
}
