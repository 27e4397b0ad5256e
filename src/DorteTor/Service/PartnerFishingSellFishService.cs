/*
 * Describes the "/partner/sell" call in property form rather than through Spawn and Request.
 * RequestObject exposes RequestBody, ResponseObject gets and replaces ResponseBody, and
 * ResponseType reports the Response class.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    public class PartnerFishingSellFishService : ProtocolServiceBase
    {
        public Request      RequestBody = new Request();
        public Response     ResponseBody = new Response();

        public string Url
        {
            get { return URL; }
        }

        public RequestContextBase RequestObject
        {
            get { return RequestBody; }
        }

        public ResponseContextBase ResponseObject
        {
            get { return ResponseBody; }
            // The setter casts with as, so a value that is not a Response leaves ResponseBody
            // null.
            set { ResponseBody = value as Response; }
        }

        public Type ResponseType
        { 
            get { return typeof(Response); }
        }

        /// <summary>
        /// PartnerSellCaughtFishService uses this same path.
        /// </summary>
        private static readonly string URL = "/partner/sell";

        [Serializable]
        public class Request : RequestContextBase
        {
            public int      idx;
        }

        [Serializable]
        public class Response : ResponseContextBase
        {
            public Fish fish;           // 물고기 정보
            public Aquarium aquarium;   // 낚은 물고기 대한 정보
            public Player player;       // 계정
        }
    }
}
