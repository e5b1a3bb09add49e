using UnityEngine;

using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Per-player statistics. The churn, spend and percentile getters return fractions from 0 to 1,
    /// not percentages. Counts and days are whole numbers, and session length is in minutes.
    /// </summary>
    public interface PlayerStats
    {
        // Avg. session length, in minutes during the last 28 days.
        float getAverageSessionLength();

        // Returns a number between 0 and 1, representing how likely a player is
        // to stop playing your game for more than 1 month.
        float getChurnProbability();

        // Number of days since the player last visited your game.
        int getDaysSinceLastPlayed();

        // Number of times the player has purchased something during their life time.
        int getNumberOfPurchases();

        // Number of times the player has played your game since they first installed it.
        int getNumberOfSessions();

        // A number between 0 and 1, representing what percentage of users in your game have
        // been playing for less time than this user.
        float getSessionPercentile();

        // A number between 0 and 1, representing what percentage of users in your game have
        // purchased less in their life time than this user.
        float getSpendPercentile();

        // Returns a number between 0 and 1, representing how likely the player is to make
        // at least one in-app purchase in the next 28 days.
        float getSpendProbability();
    }
}
