/*
 * Sends four user item indices in one call, with Url fixed at "/item/repairequipall". Request
 * passes the filled Context through NetworkService.Request. The response returns the updated Item
 * list and Player data.
 */
using DorteTor.Service.Param;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class RepairEquipAllService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/item/repairequipall"; }
        }

        public WaitForResponse<RepairEquipAllService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RepairEquipAllService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RepairEquipAllService Spawn()
        {
            return ProtocolServicePool.Spawn<RepairEquipAllService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			/// <summary>
			/// The slots are four fixed fields rather than a list, so all four values are always
			/// sent. A slot left unset goes out as 0 on a new Context.
			/// </summary>
			public int user_item_idx_1;
			public int user_item_idx_2;
			public int user_item_idx_3;
			public int user_item_idx_4;
        }
        
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public List<Item> item;
			public Player player;
        }
    }
}
