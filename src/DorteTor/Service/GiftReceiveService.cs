/*
 * Receives one gift chosen by gift_idx, which must be set on Context before Request. The reply has
 * the same fields as the receive-all-items reply: received currencies, exp, items, partner
 * inventory and supply boxes, plus the updated player and the gifts list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class GiftReceiveService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// gift_idx is an int and goes out as 0 if it is never set.
			/// </summary>
			public int gift_idx;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Param.Player player;
			public Param.Currency recv_currencies;
			public int recv_exp;
			public List<Param.Item> recv_items;
			public List<Param.PartnerInven> recv_partner_invens;
			public List<Param.SupplyBox> recv_supply_box;
			public List<Param.Gift> gifts;
		}

		public GiftReceiveService()
		{
		}

		public string Url { get { return "/gift/recvGift"; } }
		public WaitForResponse<GiftReceiveService, GiftReceiveService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GiftReceiveService, GiftReceiveService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GiftReceiveService Spawn()
		{
			return ProtocolServicePool.Spawn<GiftReceiveService>();
		}
	}
}
