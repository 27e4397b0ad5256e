/*
 * Two delegates with identical signatures: socket, packet and params arguments, returning nothing.
 */
namespace BestHTTP.SocketIO.Events
{
    using BestHTTP.SocketIO;

    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);

    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
