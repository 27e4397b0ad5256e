/*
 * Declares five delegates taking the Hub first: two for incoming method calls, as a parsed message
 * or as a name with params arguments, and three pairing the original ClientMessage with a failure,
 * progress or result message.
 */
namespace BestHTTP.SignalR.Hubs
{
    using BestHTTP.SignalR.Messages;
    using BestHTTP.SignalR.Transports;

    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);

    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);

    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);

    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
}
