/*
 * Interface with one method that receives a TimeSpan difference and returns nothing.
 */
namespace BestHTTP.Extensions
{
    using System;

    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
