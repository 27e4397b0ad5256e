/*
 * Byte enum of five states, Connecting 0 through Unknown 4.
 */
namespace BestHTTP.WebSocket
{
    public enum WebSocketStates : byte
    {
        Connecting,
        Open,
        Closing,
        Closed,
        Unknown
    }
}
