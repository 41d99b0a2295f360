// Stand-in for the Google Play Games sign-in and achievements service (not rebuilt here). Its
// local user signs in at once as this machine's user; achievement progress is kept by ID.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        static PlayGamesPlatform instance;
        readonly LocalUser user = new LocalUser();

        // Achievement ID to progress reported.
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        // Makes it Social's active platform.
        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            UnityEngine.Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements:" + (achievements.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, double> a in achievements)
                Console.WriteLine("  " + a.Key + " " + a.Value + "%");
        }

        class LocalUser : ILocalUser
        {
            public string userName { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                userName = Environment.UserName;
                callback(true);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
