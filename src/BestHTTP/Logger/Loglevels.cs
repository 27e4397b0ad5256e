/*
 * Byte-backed enum ordered All 0 through None 5, so levels compare numerically.
 */
namespace BestHTTP.Logger
{
    using System;

    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
