using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    /// <summary>
    /// Buys a daily supply product, which is a different endpoint from a normal shop purchase.
    /// </summary>
    public class ShopDailySupplyBuyService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/shop/v2/buyDSP"; }
        }

        public WaitForResponse<ShopDailySupplyBuyService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ShopDailySupplyBuyService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ShopDailySupplyBuyService Spawn()
        {
            return ProtocolServicePool.Spawn<ShopDailySupplyBuyService>();
        }

        /// <summary>
        /// daily_supply_idx is the user's daily supply product index, as listed by
        /// ShopDailySupplyInfoService, not a shop product index.
        /// </summary>
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int daily_supply_idx; 	//! 구매하고자 하는 아이템의 유저 상품 인덱스 번호.
		}

        public RequestContext Context = new RequestContext();

        /// <summary>
        /// The response has the same shape as ShopBuyService. Only the field for the granted kind
        /// is filled, and payment_flag 0 means the purchase was free.
        /// </summary>
        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Player player;   //! 갱신 시킬 유저 정보
			public int payment_flag;		//! 결제 유무, (0: 무료, 1: 결제)
			public int user_payment_idx;	//! 결제 내역 인덱스.
			public int buy_count;			//! 구매 수량
			public Item item;   //! 기구, 라이팅, 수조, 물고기 지급
			public PartnerInven partner_inven;  //! 파트너 지급
			public SupplyBox supply_box;  //! 박스 지급
		}
    }
}
