// Plain stand-in of the Google Play Games plug-in (a sign-in service): a local player signs in with no
// server; scores and achievements reported while signed in are kept in memory and the UI calls print them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled;
        // Stand-in only: a test's own call sets it to make sign-ins fail
        public static bool refuseSignIn;

        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        // With no server, there is nothing to configure
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
        public static void Activate() => Social.Active = Instance;

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !refuseSignIn;
            callback(authenticated);
        }

        public void SignOut() => authenticated = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated) scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) achievements[achievementID] = progress;
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var entry in scores) Debug.Log("Leaderboard " + entry.Key + ": " + entry.Value);
        }

        public void ShowAchievementsUI()
        {
            foreach (var entry in achievements) Debug.Log("Achievement " + entry.Key + ": " + entry.Value + "%");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
