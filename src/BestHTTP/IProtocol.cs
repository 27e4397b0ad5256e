/*
 * Interface requiring an event-handling method and a read-only IsClosed flag.
 */
namespace BestHTTP
{
    using BestHTTP.Extensions;

    public interface IProtocol
    {
        void HandleEvents();

        bool IsClosed { get; }
    }
}
