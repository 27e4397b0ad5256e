/*
 * Interface combining a bool-returning call, close, a check for a sent ulong id, incoming message
 * and method handlers, and a settable Connection.
 */
namespace BestHTTP.SignalR.Hubs
{
    using BestHTTP.SignalR.Messages;

    public interface IHub
    {
        bool Call(ClientMessage msg);
        void Close();
        bool HasSentMessageId(ulong id);
        void OnMessage(IServerMessage msg);
        void OnMethod(MethodCallMessage msg);

        BestHTTP.SignalR.Connection Connection { get; set; }
    }
}
