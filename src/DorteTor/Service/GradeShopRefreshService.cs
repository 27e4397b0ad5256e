/*
 * Requests a grade shop refresh with no request fields beyond RequestContextBase. The reply
 * carries user_grade_item_list, reset_count, the updated player and a time string. Spawn and
 * Request follow the same pooled pattern as the other services.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class GradeShopRefreshService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public List<Param.UserGradeItem> user_grade_item_list;
			public int reset_count;
			public Param.Player player;
			/// <summary>
			/// time arrives as a string and is not parsed here.
			/// </summary>
			public string time;
		}

		public GradeShopRefreshService()
		{
		}

		public string Url { get { return "/shop/refreshGradeShop"; } }
		public WaitForResponse<GradeShopRefreshService, GradeShopRefreshService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GradeShopRefreshService, GradeShopRefreshService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GradeShopRefreshService Spawn()
		{
			return ProtocolServicePool.Spawn<GradeShopRefreshService>();
		}
	}
}
