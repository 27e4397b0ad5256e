/*
 * Defines the tutorial step-up network call. Callers take an instance from Spawn, set
 * Context.step_idx, then call Request. Request passes this service and its context to
 * NetworkService and returns a WaitForResponse that can be yielded on or given callbacks. The
 * response carries the player, the step's rewards (currencies, experience, items, partner
 * inventories, gifts) and the tutorial state.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
  public class UserTutorialStepUpService : ProtocolServiceBase
  {
    public UserTutorialStepUpService.RequestContext Context = new UserTutorialStepUpService.RequestContext();

    public string Url
    {
      get
      {
        return "/tutorialstepup";
      }
    }
    
    
    /// <summary>
    /// _showIndicator is passed to NetworkService unchanged.
    /// </summary>
    public WaitForResponse<UserTutorialStepUpService, UserTutorialStepUpService.ResponseContext> Request(bool _showIndicator = true)
    {
      return NetworkService.Request<UserTutorialStepUpService, UserTutorialStepUpService.ResponseContext>(this, Context, _showIndicator);
    }
    
    
    public static UserTutorialStepUpService Spawn()
    {
      return ProtocolServicePool.Spawn<UserTutorialStepUpService>();
    }
    
    
    [Serializable]
    public class RequestContext : RequestContextBase
    {
      public int step_idx;
    }

    [Serializable]
    public class ResponseContext : ResponseContextBase
    {
      public DorteTor.Service.Param.Player player;
      public DorteTor.Service.Param.Currency reward_currencies;
      public int reward_exp;
      public List<DorteTor.Service.Param.Item> reward_items;
      public List<DorteTor.Service.Param.PartnerInven> reward_partner_invens;
      public List<DorteTor.Service.Param.Gift> reward_gifts;
      public DorteTor.Service.Param.Tutorial tutorial;
    }
  }
}
