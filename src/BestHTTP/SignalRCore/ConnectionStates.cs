/*
 * Enum of six states, Initial 0 through Closed 5, including CloseInitiated.
 */
namespace BestHTTP.SignalRCore
{
    public enum ConnectionStates
    {
        Initial,
        Authenticating,
        Negotiating,
        Connected,
        CloseInitiated,
        Closed
    }
}
