// Stand-in for the ad service (UnityEngine.Advertisements). Not the service: no ad is shown.
// A video reports Finished, unless a test sets nextResult to Skipped or Failed.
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
        public static ShowResult nextResult = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            Host.Out.WriteLine("ad: " + placementId + " " + nextResult);
            options.resultCallback?.Invoke(nextResult);
        }
    }
}
