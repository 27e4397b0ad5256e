/*
 * Describes the account-select call: a pooled service with its URL path, a request body of string
 * fields and a response that carries only the base code, message and missions. Set Context, then
 * call Request and wait on the handle.
 */
using System;
using BaseFrame;
using UnityEngine;

namespace DorteTor.Service
{
    public class AccountSelectService : ProtocolServiceBase
    {
        public RequestContext Context = new RequestContext();

        public AccountSelectService()
        {

        }

        /// <summary>
        /// GetUrl appends this path to the chosen base URL.
        /// </summary>
        public string Url
        {
            get { return "/user/at/sel";}
        }

        public WaitForResponse<AccountSelectService, ResponseContext> Request(bool _showIndicator = true)
        {
            return NetworkService.Request<AccountSelectService, ResponseContext>(this, Context, _showIndicator);
        }

        public static AccountSelectService Spawn()
        {
            return ProtocolServicePool.Spawn<AccountSelectService>();
        }

        [Serializable]
        public class RequestContext : RequestContextBase
        {
            /// <summary>
            /// Field names become the JSON keys as written, so renaming one changes what the server
            /// receives.
            /// </summary>
            public string use;
            public string id;
            public string device;
	        public string device_id;
	        public string device_name;
            public string platform;
            public string platform_id;
        }

        [Serializable]
        public class ResponseContext : ResponseContextBase
        {

        }

    }
        
}
