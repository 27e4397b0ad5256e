/*
 * Byte flags 1, 2 and 4; All is 0xff, setting every bit, named or not.
 */
namespace BestHTTP.Statistics
{
    using System;

    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1,
        Cache = 2,
        Cookies = 4,
        All = 0xff
    }
}
