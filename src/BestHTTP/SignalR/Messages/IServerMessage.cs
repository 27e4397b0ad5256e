/*
 * Interface for a message that parses raw object data and reports its MessageTypes.
 */
namespace BestHTTP.SignalR.Messages
{
    using System;

    public interface IServerMessage
    {
        void Parse(object data);

        MessageTypes Type { get; }
    }
}
