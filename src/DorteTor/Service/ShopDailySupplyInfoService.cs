/*
 * Reads the daily supply product list, with Url fixed at "/shop/v2/dsp". Request sends an empty
 * Context via NetworkService.Request, and the response lists DSProductInfo entries.
 */
using 
DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ShopDailySupplyInfoService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/shop/v2/dsp"; }
        }

        /// <summary>
        /// There are no request fields, so a spawned instance can call Request straight away. The
        /// indicator flag defaults to true.
        /// </summary>
        public WaitForResponse<ShopDailySupplyInfoService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ShopDailySupplyInfoService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ShopDailySupplyInfoService Spawn()
        {
            return ProtocolServicePool.Spawn<ShopDailySupplyInfoService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {

        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public List<DSProductInfo> active_ds_prdcts; // 일일 서플라이 유저 구매 정보
		}
    }
}
