/*
 * Enum of four protocol kinds, with Unknown as the zero default.
 */
namespace BestHTTP
{
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}
