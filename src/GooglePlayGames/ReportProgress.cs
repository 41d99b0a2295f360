using System;

namespace GooglePlayGames
{
    /// <summary>
    ///
    /// General interface for reporting progress on an achievement.
    /// </summary>
    internal delegate void ReportProgress(String id, double progress, System.Action<bool> callback);
}
