/*
 * Declares only an internal delegate type that takes one ConnectionBase and returns nothing.
 */
namespace BestHTTP
{
    using BestHTTP.Extensions;
    using BestHTTP.Futures;
    using BestHTTP.Logger;
    using BestHTTP.PlatformSupport.TcpClient.General;
    using System.Collections.Concurrent;

    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
