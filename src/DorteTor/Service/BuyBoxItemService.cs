/*
 * Describes the buyBox shop call: the request sends a box index, and the reply returns the player,
 * payment values and a supply box. The class name is written differently from the file name, and
 * callers use the class name.
 */
using System;
using BaseFrame;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class BuyboxItemService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BuyboxItemService()
        {

        }

        public string Url
        {
            get { return "/shop/buyBox";}
        }

        public WaitForResponse<BuyboxItemService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BuyboxItemService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BuyboxItemService Spawn()
        {
            return ProtocolServicePool.Spawn<BuyboxItemService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int box_index;//보급함 인덱스
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public Player player;
            /// <summary>
            /// Integers absent from the reply deserialize as 0.
            /// </summary>
            public int payment_flag;
	        public int user_payment_idx;
	        public SupplyBox supply_box;
        }

    }
        
}
