/*
 * Sends a new nickname to /user/nick/chng and receives the updated Param.Player.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class NicknameChangeService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Sent as given; nothing on this side checks its length or content before Request.
			/// </summary>
			public string nickname;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// The whole player record comes back, not just the name.
			/// </summary>
			public Param.Player player;
		}

		public NicknameChangeService()
		{
		}

		public string Url { get { return "/user/nick/chng"; } }
		public WaitForResponse<NicknameChangeService, NicknameChangeService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<NicknameChangeService, NicknameChangeService.ResponseContext>(this, Context, _showIndicator);
		}

		public static NicknameChangeService Spawn()
		{
			return ProtocolServicePool.Spawn<NicknameChangeService>();
		}
	}
}
