// Stand-in for the engine's social API (UnityEngine.Social), the leaderboard service's door: nothing is sent.
// ReportScore and ReportProgress keep what was reported, for the host to see, and answer success.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Stand-in only: what was reported since the last reset, in order.</summary>
        public static readonly List<(string board, long score)> scores = new List<(string, long)>();
        public static readonly List<(string achievement, double progress)> progress = new List<(string, double)>();

        static Social() { UnityStandIn.Loop.OnReset += () => { scores.Clear(); progress.Clear(); }; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add((board, score));
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress.Add((achievementID, progress));
            callback?.Invoke(true);
        }
    }
}
