/*
 * Interface turning JSON text into a string-keyed dictionary and objects into JSON text.
 */
namespace BestHTTP.SignalR.JsonEncoders
{
    using System.Collections.Generic;

    public interface IJsonEncoder
    {
        IDictionary<string, object> DecodeMessage(string json);
        string Encode(object obj);
    }
}
