/*
 * Levels up a partner through "/partner/levelup" by sending the partner's index and a list of gift
 * items, each an item index and count. After Spawn, fill Context.partner_idx and gift_items, then
 * call Request. The response returns the updated partner inventory list and the partner status.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerLevelUpService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public PartnerLevelUpService()
        {
        }

        public string Url
        {
            get { return URL; }
        }

        public WaitForResponse<PartnerLevelUpService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<PartnerLevelUpService, ResponseContext>(this, Context, _showIndicator);
        }

        public static PartnerLevelUpService Spawn()
        {
            return ProtocolServicePool.Spawn<PartnerLevelUpService>();
        }

        private static readonly string URL = "/partner/levelup";

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            public int partner_idx;
            public List<PartnerGiftItem> gift_items;
        }

        /// <summary>
        /// PartnerGiftItem is nested here, and in this file only RequestContext.gift_items uses it.
        /// </summary>
        [Serializable]
        public class PartnerGiftItem
        {
            public int item_idx;
            public int count;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<PartnerInven> partner_inven;
            public Partner partner_status;
        }
    }
}
