/*
 * Enum of eight request kinds, from Negotiate at 0 to Ping at 7.
 */
namespace BestHTTP.SignalR
{
    public enum RequestTypes
    {
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }
}
