#if (UNITY_ANDROID || (UNITY_IOS && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS) || (UNITY_WP81 && !NO_GPGS) || UNITY_WINRT_8_1 || UNITY_WP_8_1 || (UNITY_WSA && !NO_GPGS))
#pragma warning disable 1591

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
#pragma warning restore 1591
}
#endif
