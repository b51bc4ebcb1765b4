// Stand-in for the TGSDK ad SDK (namespace Together): no ad network, it records the ads that the game
// shows and pays a reward video once it has played, on a later frame. A plain replacement; it is not TGSDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> AdRewardSuccessCallback;

        // The position ids that are reward videos: the host says which.
        public static readonly List<string> rewardVideos = new List<string>();

        // Every ad shown, in order, for the host's view.
        public static readonly List<string> shown = new List<string>();

        static bool preloaded;

        public static void Initialize(string appId, string channelId) { }
        public static void PreloadAd() => preloaded = true;
        public static bool CouldShowAd(string adPositionId) => preloaded;
        public static string GetCPImagePath(string adPositionId) => null;
        public static void ShowCPView(string adPositionId) { }
        public static void ReportCPClose(string adPositionId) { }

        public static void ShowAd(string adPositionId)
        {
            shown.Add(adPositionId);
            if (rewardVideos.Contains(adPositionId))
                Host.Later(() => AdRewardSuccessCallback?.Invoke(adPositionId), Host.frame, null);
        }
    }
}
