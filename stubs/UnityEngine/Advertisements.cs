// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// UnityEngine.Advertisements: a plain stand-in of the ad service. No ad is fetched; Show prints a line and
// reports Finished at once.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;

        /// <summary>True after Initialize.</summary>
        public static bool IsReady() => isInitialized;

        public static void Show(ShowOptions showOptions) => Show(null, showOptions);

        /// <summary>Prints `Ad shown: placement` (or `default`) and calls resultCallback(Finished) at once.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown: " + (placementId ?? "default"));
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Clear() => isInitialized = false;
    }
}
