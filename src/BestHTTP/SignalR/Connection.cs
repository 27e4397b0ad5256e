/*
 * Declares six delegate types, each taking the Connection first: close and connect with nothing
 * more, an error string, non-hub data as an object, an HTTPRequest with its RequestTypes value,
 * and an old and new ConnectionStates pair. OnStateChanged is the one without a Delegate suffix.
 */
namespace BestHTTP.SignalR
{
    using BestHTTP;
    using BestHTTP.Authentication;
    using BestHTTP.Extensions;
    using BestHTTP.Logger;
    using BestHTTP.SignalR.Hubs;
    using BestHTTP.SignalR.JsonEncoders;
    using BestHTTP.SignalR.Messages;
    using BestHTTP.SignalR.Transports;
    using System.Collections.Concurrent;

    public delegate void OnClosedDelegate(Connection connection);

    public delegate void OnConnectedDelegate(Connection connection);

    public delegate void OnErrorDelegate(Connection connection, string error);

    public delegate void OnNonHubMessageDelegate(Connection connection, object data);

    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);

    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}
