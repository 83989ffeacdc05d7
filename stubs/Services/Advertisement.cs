// Stand-in for the engine's ad service (UnityEngine.Advertisements): no ad network is reached. IsReady and
// Show report what the host set (ready, and Finished, unless told otherwise); Show calls resultCallback at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Stand-in only: whether an ad is ready, and how the next shown ads end.</summary>
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;
        /// <summary>Stand-in only: the zones of the ads shown so far ("" for the default zone).</summary>
        public static readonly System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();

        static Advertisement() { UnityStandIn.Loop.OnReset += () => { ready = true; result = ShowResult.Finished; shown.Clear(); }; }

        public static bool IsReady() { return ready; }
        public static bool IsReady(string placementId) { return ready; }

        public static void Show() { Show("", null); }
        public static void Show(string placementId, ShowOptions options)
        {
            shown.Add(placementId ?? "");
            options?.resultCallback?.Invoke(ready ? result : ShowResult.Failed);
        }
    }
}
