/*
 * Asks "/cheat/fishing/bite" for a bite with a chosen fish index, size and stage index. The
 * response returns the bite data, player, equipped items and server time. Spawn, fill the three
 * Context fields, then call Request.
 */
using System;
using System.Collections.Generic;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatBitingFishService : ProtocolServiceBase
	{
		public CheatBitingFishService.RequestContext Context = new CheatBitingFishService.RequestContext();

		public string Url { get { return "/cheat/fishing/bite"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int fish_index;  // 물고기 인덱스
			public int fish_size;  // 물고기 크기
			public int stage_idx;  // 낚시터 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public BiteFish biteFish;
			public Player player;  // 플레이어 정보
			public List<Item> equip_items;  // 유저 아이템 리스트
			/// <summary>
			/// Kept as a string, so any parsing into a time value is left to the caller.
			/// </summary>
			public string server_time;  // 서버 시간
		}

		public WaitForResponse<CheatBitingFishService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatBitingFishService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatBitingFishService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatBitingFishService>();
		}
	}
}
