// Stand-in for Unity's ads service, written from this project's callers. There is no ad network:
// no video is shown and the callback gets the outcome at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What the viewer does with the next ad; the host sets Skipped or Failed.</summary>
        public static ShowResult outcome = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback(outcome);
    }
}
