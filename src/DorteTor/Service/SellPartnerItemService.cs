/*
 * Sells a partner item, with Url fixed at "/partner/sellitem". It sends an item type and a partner
 * item index in Context through NetworkService.Request, and the reply carries refreshed Player
 * data only.
 */
using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class SellPartnerItemService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/partner/sellitem"; }
        }

        public WaitForResponse<SellPartnerItemService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<SellPartnerItemService, ResponseContext>(this, Context, _showIndicator);
        }

        public static SellPartnerItemService Spawn()
        {
            return ProtocolServicePool.Spawn<SellPartnerItemService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			/// <summary>
			/// Both fields are plain ints that default to 0, so a caller that sets only one still
			/// sends the other as 0.
			/// </summary>
			public int item_type; //! 판매하고자 하는 아이템 종류
            public int partner_item_idx; //! 판매하고자 하는 파트너 아이템의 index
        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;               //! 골드, 프리미엄 재화 반영.
		}
    }
}
