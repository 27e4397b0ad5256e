/*
 * Declares six delegate types that each take the EventSource first, then carry an error string, a
 * Message, nothing more, or an old and new States pair. OnRetryDelegate alone returns a value, a
 * bool.
 */
namespace BestHTTP.ServerSentEvents
{
    using BestHTTP;
    using BestHTTP.Core;
    using BestHTTP.Extensions;
    using BestHTTP.Logger;
    using UnityEngine;

    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    public delegate void OnEventDelegate(EventSource eventSource, Message message);

    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    public delegate bool OnRetryDelegate(EventSource eventSource);

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
