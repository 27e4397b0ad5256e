/*
 * Sends platform, platform_id and pf_img to /user/pf/con and gets back only a level and a
 * nickname.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class LinkPlatformService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// These three fields match the same-named ones in GameRunService's request.
			/// </summary>
			public string platform;
			public string platform_id;
			public string pf_img;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public int level;
			public string nickname;
		}

		public LinkPlatformService()
		{
		}

		public string Url { get { return "/user/pf/con"; } }
		/// <summary>
		/// The indicator flag is forwarded exactly as given.
		/// </summary>
		public WaitForResponse<LinkPlatformService, LinkPlatformService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<LinkPlatformService, LinkPlatformService.ResponseContext>(this, Context, _showIndicator);
		}

		public static LinkPlatformService Spawn()
		{
			return ProtocolServicePool.Spawn<LinkPlatformService>();
		}
	}
}
