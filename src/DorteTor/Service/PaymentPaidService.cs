/*
 * Reports a paid purchase to "/payment/paid" using the payment record number and the shop item
 * index. The response carries the player account, a payment_flag, the purchase count, and single
 * Item, PartnerInven and SupplyBox entries. Spawn an instance, fill Context, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PaymentPaidService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PaymentPaidService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PaymentPaidService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PaymentPaidService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PaymentPaidService Spawn()
        {
            return ProtocolServicePool.Spawn<PaymentPaidService>();
        }

        private static readonly string URL = "/payment/paid";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int user_payment_idx;        // 결제 건 번호
            public int shop_item_idx;           // 상점 아이템 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            /// <summary>
            /// payment_flag is a bare int, and nothing in this class interprets its values.
            /// </summary>
            public int payment_flag;
            public int buy_count;               // 구매한 건수
            public Item item;
            public PartnerInven partner_inven;
            public SupplyBox supply_box;
        }
    }
}
