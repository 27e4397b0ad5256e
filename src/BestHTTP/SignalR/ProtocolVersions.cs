/*
 * Byte-backed enum of three protocol versions numbered 0, 1 and 2.
 */
namespace BestHTTP.SignalR
{
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }
}
