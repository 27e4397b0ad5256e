/*
 * Enum of four future states, with Pending as the zero default.
 */
namespace BestHTTP.Futures
{
    public enum FutureState
    {
        Pending,
        Processing,
        Success,
        Error
    }
}
