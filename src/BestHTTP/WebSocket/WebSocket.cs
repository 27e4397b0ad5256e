/*
 * Declares seven delegate types, each taking the WebSocket first: binary data as bytes, close with
 * a ushort code and message, an error as an Exception or as a reason string, an incomplete frame
 * through a WebSocketFrameReader, a text message, and open with nothing more.
 */
namespace BestHTTP.WebSocket
{
    using BestHTTP;
    using BestHTTP.Connections;
    using BestHTTP.Extensions;
    using BestHTTP.Logger;
    using BestHTTP.WebSocket.Extensions;
    using BestHTTP.WebSocket.Frames;
    using System;
    using System.Security.Cryptography;

    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);

    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);

    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);

    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);

    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);

    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
