/*
 * Declares read-only accessors for a player's statistics: sessions, churn, spending, purchases and
 * days since last play.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {

        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();
    }
}
