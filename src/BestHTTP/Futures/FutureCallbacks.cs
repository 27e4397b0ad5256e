/*
 * Three callback delegates: one gets the whole future, one an exception, one a value.
 */
namespace BestHTTP.Futures
{
    using System;

    public delegate void FutureCallback<T>(IFuture<T> future);
    public delegate void FutureErrorCallback(Exception error);
    public delegate void FutureValueCallback<T>(T value);
}
