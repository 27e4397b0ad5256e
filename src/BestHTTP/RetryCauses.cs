/*
 * Internal enum of four retry reasons, with None as 0.
 */
namespace BestHTTP
{
    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate
    }
}
