// Stand-in for Unity's Social API and the Google Play Games plug-in: no sign-in service, the player
// signs in at once unless a test refuses, and achievements are kept in memory for the run.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser => Active.localUser;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool savedGames;

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { savedGames = savedGames };
        }
    }
}

namespace GooglePlayGames
{
    // The platform is also its one local user.
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesClientConfiguration configuration;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        // Only a test sets this: the player then refuses to sign in.
        public static bool refuseSignIn;

        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public static void InitializeInstance(PlayGamesClientConfiguration config) => configuration = config;

        public static void Activate() => Social.Active = Instance;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !refuseSignIn;
            callback(authenticated);
        }

        public void SignOut() => authenticated = false;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                achievements[achievementID] = progress;
            }
            callback(authenticated);
        }

        /// <summary>
        /// Prints each stored achievement with its progress to the console, where the plug-in opens
        /// its achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            foreach (var a in achievements)
            {
                Console.WriteLine("achievement " + a.Key + ": " + a.Value + "%");
            }
        }

        /// <summary>
        /// Only prints a line; no leaderboard screen opens.
        /// </summary>
        public void ShowLeaderboardUI() => Console.WriteLine("leaderboards shown");
    }
}
