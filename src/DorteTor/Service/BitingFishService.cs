/*
 * Describes the fishing bite call. The request sends integer parameters for the cast, and the
 * reply brings the bitten fish, retry and predator-rate data, the player, a coupon item and
 * equipped items. It is not a game-run service, so NetworkService sends the fft token with it.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;
using BaseFrame;
using UnityEngine;

namespace DorteTor.Service
{
    public class BitingFishService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public BitingFishService()
        {

        }

        public string Url
        {
            get { return "/fishing/bite";}
        }

        public WaitForResponse<BitingFishService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<BitingFishService, ResponseContext>(this, Context, _showIndicator);
        }

        public static BitingFishService Spawn()
        {
            return ProtocolServicePool.Spawn<BitingFishService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// Every field is serialized as a JSON integer under its own name. Unset fields go out
            /// as 0, or as whatever value a reused pooled instance last held.
            /// </summary>
            public int ig_type;
			public int stage_idx;
            public int casting;
			public int radar_use;
			public int radar_type;
            public int cost_type;
            public int mts_idx;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// Unlike the other fields, this name is camel-case, and it must match the server's
            /// JSON key exactly.
            /// </summary>
            public BiteFish biteFish;
            public RetryInfo retry_info;
            public PredatorRateInfo predator_rate;
            public Player player;
            public Item coupon_item;
            public List<Item> equip_items;
            /// <summary>
            /// 낚시 시작 시간
            /// </summary>
            public string server_time;
        }
    }

}
