#if (UNITY_ANDROID || (UNITY_IOS && !NO_GPGS) || (UNITY_WP8 && !NO_GPGS) || (UNITY_WP81 && !NO_GPGS) || UNITY_WINRT_8_1 || UNITY_WP_8_1 || (UNITY_WSA && !NO_GPGS))
#pragma warning disable 1591

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Represents the status of a nearby connections initialization.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// The initialization is successful.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The initialization failed because the version of the game is too
        /// outdated, or needs to be updated.
        /// </summary>
        VersionUpdateRequired,  // The app is running an outdated version of Nearby Connections.

        /// <summary>
        /// The initialization failed with an internal error.
        /// </summary>
        InternalError,          // Internal error (could not connect to Nearby Connections, for example).
    }

    /// <summary>
    /// A listener to listen for new incoming messages from the connected
    /// remote endpoints.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when there is new incoming messages from a connected
        /// remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        /// <param name="data">Data that is received from the remote
        /// endpoint.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint has been disconnected from a nearby
        /// connections connection.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

    /// <summary>
    /// A listener to listen for new remote endpoints discovered.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Call back when a nearby connections client has found a remote
        /// endpoint.
        /// </summary>
        /// <param name="discoveredEndpoint">A remote endpoint that is found by
        /// the service.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Call back when a nearby connections client has lost a previously
        /// discovered remote endpoint.
        /// </summary>
        /// <param name="lostEndpointId">Endpoint identifier of the
        /// lost endpoint.   This is the same identifier that was passed
        /// via the endpoint found callback.</param>
        void OnEndpointLost(string lostEndpointId);
    }
#pragma warning restore 1591
}
#endif
