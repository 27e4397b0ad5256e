/*
 * Sends a store receipt to "/payment/validate" together with the payment record number and the
 * chosen store name. Its ResponseContext adds no fields, so only what ResponseContextBase defines
 * comes back. Spawn an instance, fill Context, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PaymentValidateService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PaymentValidateService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PaymentValidateService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PaymentValidateService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PaymentValidateService Spawn()
        {
            return ProtocolServicePool.Spawn<PaymentValidateService>();
        }

        private static readonly string URL = "/payment/validate";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int user_payment_idx;        // 결제 건 번호
            public string store;                // 결제시 선택한 스토어
            /// <summary>
            /// This class does no encoding itself, so callers must encode the receipt before
            /// setting it.
            /// </summary>
            public string receipt;              // base64 인코딩 된 receipt 
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
        }
    }
}
