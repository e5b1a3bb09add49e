// Stand-in for the Play Games plugin: sign-in succeeds, achievement progress and scores are
// received and kept, and the achievements and leaderboard screens are logged as shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public bool authenticated;
        public string shownScreen;
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Debug.Log("Play Games: activated");
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
            {
                achievements[achievementID] = progress;
                Debug.Log("Play Games: achievement " + achievementID + " at " + progress + " %");
            }
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                scores[board] = score;
                Debug.Log("Play Games: score " + score + " posted to " + board);
            }
            callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            shownScreen = "achievements";
            Debug.Log("Play Games: achievements screen shown");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            shownScreen = "leaderboard " + leaderboardId;
            Debug.Log("Play Games: leaderboard " + leaderboardId + " shown");
        }
    }
}
