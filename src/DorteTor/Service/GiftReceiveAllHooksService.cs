/*
 * Sends a request to /gift/recvAllHooks with no fields beyond RequestContextBase. The reply lists
 * what was received (currencies, exp, items and partner inventory) along with the updated player
 * and the gifts list. As in the other services, Spawn takes a pooled instance and Request returns
 * a WaitForResponse to await.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class GiftReceiveAllHooksService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Player player;
			public Param.Currency recv_currencies;
			/// <summary>
			/// recv_exp is a single int, unlike the list fields around it.
			/// </summary>
			public int recv_exp;
			public List<Param.Item> recv_items;
			public List<Param.PartnerInven> recv_partner_invens;
			public List<Param.Gift> gifts;
		}

		public GiftReceiveAllHooksService()
		{
		}

		public string Url { get { return "/gift/recvAllHooks"; } }
		public WaitForResponse<GiftReceiveAllHooksService, GiftReceiveAllHooksService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GiftReceiveAllHooksService, GiftReceiveAllHooksService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GiftReceiveAllHooksService Spawn()
		{
			return ProtocolServicePool.Spawn<GiftReceiveAllHooksService>();
		}
	}
}
