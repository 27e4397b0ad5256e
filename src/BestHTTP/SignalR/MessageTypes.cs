/*
 * Enum of seven server message kinds, with KeepAlive as 0.
 */
namespace BestHTTP.SignalR
{
    using System;

    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,
        Result,
        Failure,
        MethodCall,
        Progress
    }
}
