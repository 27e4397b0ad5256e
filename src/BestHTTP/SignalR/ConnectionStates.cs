/*
 * Enum of seven connection states, Initial 0 through Closed 6.
 */
namespace BestHTTP.SignalR
{
    public enum ConnectionStates
    {
        Initial,
        Authenticating,
        Negotiating,
        Connecting,
        Connected,
        Reconnecting,
        Closed
    }
}
