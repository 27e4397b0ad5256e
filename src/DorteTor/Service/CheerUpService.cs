using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	// 파트너 칭찬 등급 조건 도달 후 획득 가능
	public class CheerUpService : ProtocolServiceBase
	{
		/// <summary>
		/// Set cheer_idx and partner_idx before Request.
		/// </summary>
		public CheerUpService.RequestContext Context = new CheerUpService.RequestContext();

		public string Url { get { return "/partner/cheerUp"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int cheer_idx;  // 파트너 칭찬 인덱스
			/// <summary>
			/// This is the partner costume index, despite the field name.
			/// </summary>
			public int partner_idx;  // 파트너 의상 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public UserPartnerCheer user_cheer;  // 파트너 의상 칭찬 정보
			public Player player;  // 플레이어 정보
			public List<Item> items;  // 유저 아이템 정보
			/// <summary>
			/// This is a list here, while other responses return a single PartnerInven.
			/// </summary>
			public List<PartnerInven> partner_inven;  // 파트너 정보
		}

		/// <summary>
		/// Call this only once the cheer grade condition has been reached.
		/// </summary>
		public WaitForResponse<CheerUpService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheerUpService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheerUpService Spawn()
		{
			return ProtocolServicePool.Spawn<CheerUpService>();
		}
	}
}
