/*
 * Sends id, device, platform, lang, pf_img and nickname fields to /user/at/reg; the reply declares
 * no fields beyond ResponseContextBase.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class NewAccountService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Shares its first eight fields with GameRunService's request, but adds nickname and
			/// leaves out ver_name and ver_code.
			/// </summary>
			public string id;
			public string device;
			public string device_id;
			public string device_name;
			public string platform;
			public string platform_id;
			public string lang;
			public string pf_img;
			public string nickname;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
		}

		public NewAccountService()
		{
		}

		public string Url { get { return "/user/at/reg"; } }
		public WaitForResponse<NewAccountService, NewAccountService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<NewAccountService, NewAccountService.ResponseContext>(this, Context, _showIndicator);
		}

		public static NewAccountService Spawn()
		{
			return ProtocolServicePool.Spawn<NewAccountService>();
		}
	}
}
