/*
 * Wraps a pending network response as a WaitForTask that coroutines can yield on. The non-generic
 * base holds the result code and the untyped continuation callbacks. The generic subclass adds
 * callbacks that receive the typed response, plus Success and Error, which set the code and run
 * those callbacks. All callback lists are taken from ListPool.
 */
using System;
using System.Collections.Generic;
using BaseFrame;

namespace DorteTor.Service
{
  public class WaitForResponse : WaitForTask
  {
    public int code;
    protected readonly List<Action> _onSuccessContinueWithCallback;
    protected readonly List<Action> _onErrorContinueWithCallback;

    public WaitForResponse() : base(true)
    {
      _onSuccessContinueWithCallback = ListPool<Action>.Get();
      _onErrorContinueWithCallback = ListPool<Action>.Get();
    }

    public bool IsSuccess()
    {
      // Only code 1000 counts as success. Before any response the code is 0, so this returns
      // false.
      return code == 1000;
    }

    public bool IsError()
    {
      return !IsSuccess();
    }

    public WaitForResponse OnSuccessContinueWith(Action callback)
    {
      _onSuccessContinueWithCallback.Add(callback);
      return this;
    }

    public WaitForResponse OnErrorContinueWith(Action callback)
    {
      _onErrorContinueWithCallback.Add(callback);
      return this;
    }
  }

  public class WaitForResponse<T, R> : WaitForResponse where T : ProtocolServiceBase where R : ResponseContextBase
  {
    private readonly List<Action<R>> _onComplete;
    private readonly List<Action<R>> _onError;

    private R _responseContext;

    public WaitForResponse()
    {
      _onComplete = ListPool<Action<R>>.Get();
      _onError = ListPool<Action<R>>.Get();
    }

    public WaitForResponse<T, R> OnSuccess(Action<R> callback)
    {
      _onComplete.Add(callback);
      return this;
    }

    public WaitForResponse<T, R> OnError(Action<R> callback)
    {
      _onError.Add(callback);
      return this;
    }

    public void Success(ResponseContextBase value)
    {
      code = value.code;

      // The cast throws InvalidCastException if the response is not an R. Typed success callbacks
      // run before the untyped continuations.
      _responseContext = (R) value;

      _onComplete.ForEach(x => x.CallSafe((R) value));
      _onSuccessContinueWithCallback.ForEach(x => x.CallSafe());
    }

    public void Error(ResponseContextBase value)
    {
      // Error does not store the response, so GetResponseContext still returns what Success
      // stored, or null if it never ran.
      code = value.code;

      _onError.ForEach(x => x.CallSafe((R) value));
      _onErrorContinueWithCallback.ForEach(x => x.CallSafe());
    }

    public bool HasErrorCallback()
    {
      return _onError.Count > 0;
    }

    public R GetResponseContext()
    {
      return _responseContext;
    }
  }
}
