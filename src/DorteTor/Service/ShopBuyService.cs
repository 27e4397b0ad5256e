using 
DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    /// <summary>
    /// Buys a shop product through the v2 shop endpoint.
    /// </summary>
    public class ShopBuyService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/shop/v2/buy"; }
        }

        public WaitForResponse<ShopBuyService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ShopBuyService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ShopBuyService Spawn()
        {
            return ProtocolServicePool.Spawn<ShopBuyService>();
        }

        /// <summary>
        /// shop_product_idx is the product's index number, not a user inventory index.
        /// </summary>
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int shop_product_idx; 	//! 구매하고자 하는 아이템의 고유번호.
        }

        public RequestContext Context = new RequestContext();

        /// <summary>
        /// At most the field that matches the product kind is filled: item for gear or fish,
        /// partner_inven for partners, supply_box for boxes. The others are null, so check each one
        /// before use.
        /// </summary>
        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player; // 갱신 시킬 유저 정보
            /// <summary>
            /// payment_flag is 0 when the purchase was free and 1 when it was paid.
            /// user_payment_idx identifies the payment record.
            /// </summary>
            public int payment_flag;		//! 결제 유무, (0: 무료, 1: 결제)
            public int user_payment_idx;	//! 결제 내역 인덱스.
            public int buy_count;			//! 구매 수량
            public Item item; // 구매처리가 완료된 상품에 대한 정보(기구 상품, 물고기 상품 에 한함, 없으면 NULL)
            public PartnerInven partner_inven;  // 구매처리가 완료된 상품에 대한 정보(파트너 상품에 한함, 없으면 NULL)
            public SupplyBox supply_box;  // 구매처리가 완료된 상품에 대한 정보(박스 상품에 한함, 없으면 NULL)
        }
    }
}
