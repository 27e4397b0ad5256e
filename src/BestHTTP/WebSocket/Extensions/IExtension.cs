/*
 * WebSocket extension contract: add and parse handshake negotiation, encode and decode frame data,
 * and compute a frame header byte.
 */
namespace BestHTTP.WebSocket.Extensions
{
    using BestHTTP.WebSocket.Frames;

    public interface IExtension
    {
        void AddNegotiation(HTTPRequest request);
        bool ParseNegotiation(WebSocketResponse resp);

        byte[] Decode(byte header, byte[] data);
        byte[] Encode(WebSocketFrame writer);
        byte GetFrameHeader(WebSocketFrame writer, byte inFlag);
    }
}
