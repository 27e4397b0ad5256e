/*
 * Enum of two transport kinds: Polling is 0, WebSocket is 1.
 */
namespace BestHTTP.SocketIO.Transports
{
    public enum TransportTypes
    {
        Polling,
        WebSocket
    }
}
