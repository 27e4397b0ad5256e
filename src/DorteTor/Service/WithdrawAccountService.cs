/*
 * Defines the account withdrawal call, whose request context is empty. Callers Spawn an instance
 * and call Request, which returns a WaitForResponse whose response carries nickname and allow_date
 * strings.
 */
using System;

namespace DorteTor.Service
{
  public class WithdrawAccountService : ProtocolServiceBase
  {
    public WithdrawAccountService.RequestContext Context = new WithdrawAccountService.RequestContext();

    public string Url
    {
      get
      {
        return "/user/at/wd";
      }
    }
    
    
    public WaitForResponse<WithdrawAccountService, WithdrawAccountService.ResponseContext> Request(bool _showIndicator = true)
    {
      return NetworkService.Request<WithdrawAccountService, WithdrawAccountService.ResponseContext>(this, Context, _showIndicator);
    }
    
    
    public static WithdrawAccountService Spawn()
    {
      return ProtocolServicePool.Spawn<WithdrawAccountService>();
    }
    
    
    [Serializable]
    public class RequestContext : RequestContextBase
    {
    }

    [Serializable]
    public class ResponseContext : ResponseContextBase
    {
      public string nickname;
      /// <summary>
      /// Kept as a string; nothing here parses it.
      /// </summary>
      public string allow_date;
    }
  }
}
