/*
 * Interface converting JSON text to a list of objects and back.
 */
namespace BestHTTP.SocketIO.JsonEncoders
{
    using System.Collections.Generic;

    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}
