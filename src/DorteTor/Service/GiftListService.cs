/*
 * Requests the gift list. The request carries nothing beyond RequestContextBase, and the reply
 * returns gifts as a list of Param.Gift; Spawn takes the instance from ProtocolServicePool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class GiftListService : ProtocolServiceBase
	{
		/// <summary>
		/// Has no fields, but Request still passes it to NetworkService.
		/// </summary>
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Param.Gift> gifts;
		}

		public GiftListService()
		{
		}

		public string Url { get { return "/gift"; } }
		public WaitForResponse<GiftListService, GiftListService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GiftListService, GiftListService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GiftListService Spawn()
		{
			return ProtocolServicePool.Spawn<GiftListService>();
		}
	}
}
