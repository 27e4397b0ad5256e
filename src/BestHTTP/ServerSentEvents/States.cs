/*
 * Enum of six states, from Initial at 0 to Closed at 5.
 */
namespace BestHTTP.ServerSentEvents
{
    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }
}
