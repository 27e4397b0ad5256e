/*
 * Describes the attendance-reset call: an empty request and a reply with a single attendance id
 * string.
 */
using System;
using BaseFrame;
using UnityEngine;

namespace DorteTor.Service
{
    public class AttendanceResetService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AttendanceResetService()
        {

        }

        public string Url
        {
            // The path is appended to the base URL and sent as a POST like every service.
            get { return "/atdnc/reset";}
        }

        public WaitForResponse<AttendanceResetService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AttendanceResetService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AttendanceResetService Spawn()
        {
            return ProtocolServicePool.Spawn<AttendanceResetService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {
            /// <summary>
            /// This is null if the reply leaves it out.
            /// </summary>
            public String atdnc_id;
        }

    }
        
}
