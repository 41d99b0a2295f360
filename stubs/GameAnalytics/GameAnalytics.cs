// Stand-in for the GameAnalytics service (no analytics server here): each event is printed and
// kept, in order, in events. The progression status is the GAProgressionStatus of src/GAEnums.cs.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static List<string> events = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            Record("design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("design " + eventName + " " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(Enum progressionStatus, string progression01, string progression02)
        {
            Record("progression " + progressionStatus + " " + progression01 + " " + progression02);
        }

        static void Record(string analyticsEvent)
        {
            events.Add(analyticsEvent);
            Console.WriteLine("(analytics: " + analyticsEvent + ")");
        }
    }
}
