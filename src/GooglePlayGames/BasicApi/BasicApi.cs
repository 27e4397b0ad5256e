#if (UNITY_ANDROID || (UNITY_IOS && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS) || (UNITY_WP81 && !NO_GPGS) || UNITY_WINRT_8_1 || UNITY_WP_8_1 || (UNITY_WSA && !NO_GPGS))
#pragma warning disable 1591

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }

    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1
    }

    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }

    /// <summary>
    /// Video quality level.   This will effect things like the resolution of
    /// the video, streaming quality, and file size.  Not all options
    /// are supported on all hardware.
    /// </summary>
    public enum VideoQualityLevel
    {
        Unknown = -1,

        /// <summary>Standard definition (480p).</summary>
        SD = 0,

        /// <summary>High definition (720p).</summary>
        HD = 1,

        /// <summary>Extra high definition (1080p).</summary>
        XHD = 2,

        /// <summary>Full high definition (1440p).</summary>
        FullHD = 3
    }

    /// <summary>
    /// Data Source - offline cache only, basic online or advanced online data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read the data from the cache first, then go online to refresh if
        /// the cached data is requested.   This data source is the best choice
        /// if offline access is desired.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read only from the network, and fail if offline.   This data source
        /// is best for shorter-lived data where freshness is important.
        /// </summary>
        ReadNetworkOnly = 1
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
#pragma warning restore 1591
}
#endif
