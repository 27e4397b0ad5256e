/*
 * Has the same request shape as GiftReceiveAllHooksService but targets /gift/recvAllItems. Its
 * reply also adds recv_supply_box, a list of Param.SupplyBox, alongside the received currencies,
 * exp, items, partner inventory, the updated player and gifts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class GiftReceiveAllItemsService : ProtocolServiceBase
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
			public int recv_exp;
			public List<Param.Item> recv_items;
			public List<Param.PartnerInven> recv_partner_invens;
			/// <summary>
			/// The name stays singular even though it holds a list; Unity serialization matches
			/// fields by name, so renaming it would stop the reply from filling it.
			/// </summary>
			public List<Param.SupplyBox> recv_supply_box;
			public List<Param.Gift> gifts;
		}

		public GiftReceiveAllItemsService()
		{
		}

		public string Url { get { return "/gift/recvAllItems"; } }
		public WaitForResponse<GiftReceiveAllItemsService, GiftReceiveAllItemsService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GiftReceiveAllItemsService, GiftReceiveAllItemsService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GiftReceiveAllItemsService Spawn()
		{
			return ProtocolServicePool.Spawn<GiftReceiveAllItemsService>();
		}
	}
}
