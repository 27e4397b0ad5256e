/*
 * Reads grade item data, with Url fixed at "/shop/readGradeItem". An instance from Spawn sends its
 * empty Context through NetworkService.Request. The response holds the user grade item list, a
 * reset count and a time string.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class ReadGradeItemService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/shop/readGradeItem"; }
        }

        /// <summary>
        /// _showIndicator is forwarded unchanged to NetworkService.Request, and leaving it out
        /// behaves the same as passing true.
        /// </summary>
        public WaitForResponse<ReadGradeItemService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ReadGradeItemService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ReadGradeItemService Spawn()
        {
            return ProtocolServicePool.Spawn<ReadGradeItemService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {

        }

        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
            public List<Param.UserGradeItem> user_grade_item_list; // 유저 그레이드 정보
            public int reset_count; // 리셋 카운트
            /// <summary>
            /// time is kept as a raw string, and nothing in this type parses it.
            /// </summary>
            public string time;
        }
    }
}
