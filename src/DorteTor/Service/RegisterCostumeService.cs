/*
 * Puts a costume on a partner, with Url fixed at "/partner/dressinput". After Spawn the caller
 * fills partner_idx and item_idx in Context, and Request sends them through
 * NetworkService.Request. The response returns the applied Costume and the partner's updated
 * status.
 */
using 
System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace DorteTor.Service
{
    public class RegisterCostumeService : ProtocolServiceBase
    {
        public string Url
        {
            get { return "/partner/dressinput"; }
        }

        public WaitForResponse<RegisterCostumeService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<RegisterCostumeService, ResponseContext>(this, Context, _showIndicator);
        }

        public static RegisterCostumeService Spawn()
        {
            return ProtocolServicePool.Spawn<RegisterCostumeService>();
        }

        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
            public int partner_idx; // 파트너 고유번호
            public int item_idx; // 입힐 옷 유저 인벤토리 고유번호
        }               
        
        /// <summary>
        /// A new Context starts with both ints at 0, so set them before calling Request or 0 is
        /// what gets sent.
        /// </summary>
        public RequestContext Context = new RequestContext();

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {     
            public Param.Costume cur_costum; // 입힌 파트너 옷 정보       
            public Param.Partner partner_status; // 파트너 상태 정보
        }
    }
}
