/*
 * Repairs one user item, with Url fixed at "/item/repair". The caller sets user_item_idx on
 * Context, and Request passes it to NetworkService.Request. The response returns the changed Item
 * together with Player data.
 */
using DorteTor.Service.Param;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class RepairService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/item/repair"; }
        }

        /// <summary>
        /// This is the single-item counterpart of RepairEquipAllService; its response holds one
        /// Item instead of a list.
        /// </summary>
        public WaitForResponse<RepairService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RepairService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RepairService Spawn()
        {
            return ProtocolServicePool.Spawn<RepairService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int user_item_idx; 	//! 유저 아이템의 고유번호이다.
        }
        
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			public Item item;   //! 수정 사항이 발생된 유저의 아이템
			public Player player;
        }
    }
}
