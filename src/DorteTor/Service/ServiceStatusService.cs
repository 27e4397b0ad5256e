/*
 * Asks the server for its status, sending language, device, version name and code and an
 * environment string. Callers take an instance from the pool with Spawn, fill Context, then call
 * Request, which hands the service and Context to NetworkService along with a flag that shows an
 * indicator by default.
 */
using System;
using UnityEngine;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
    /// <summary>
    /// 서버 상태확인
    /// </summary>
    public class ServiceStatusService : ProtocolServiceBase
    {
        [System.Serializable]
        public class RequestContext : RequestContextBase
        {
			public string lang;
			public string device;
			public string ver_name;
			public int ver_code;
			public string env;
		}

        [System.Serializable]
        public class ResponseContext : ResponseContextBase
        {
			/// <summary>
			/// The response also returns a game server host and port next to this status value.
			/// </summary>
			public int status;
			public string gs_host;
			public int gs_port;

		}

        public RequestContext Context = new RequestContext();

        public string Url
        {
            get { return "/status"; }
        }

        public WaitForResponse<ServiceStatusService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<ServiceStatusService, ResponseContext>(this, Context, _showIndicator);
        }

        public static ServiceStatusService Spawn()
        {
            return ProtocolServicePool.Spawn<ServiceStatusService>();
        }
    }
}
