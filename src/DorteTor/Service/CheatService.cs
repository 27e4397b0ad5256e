using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	/// <summary>
	/// Test-only command that sets many player values in one call.
	/// </summary>
	public class CheatService : ProtocolServiceBase
	{
		public CheatService.RequestContext Context = new CheatService.RequestContext();

		public string Url { get { return "/cheat"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			/// <summary>
			/// Every field is sent, so any field left unset goes out as 0.
			/// </summary>
			public int level;  // 레벨
			public int grade;  // 등급
			public int tier;  // 티어
			public int coin;  // 코인
			public int pearl;  // 페아름
			public int coral;  // 코랄
			public int hook;  // 낚시대 강화 아이템
			public int material;  // 의상 강화 아이템
			/// <summary>
			/// The maximum number of fish species the aquarium can hold.
			/// </summary>
			public int max_fish;  // 수족관 최대 보유 어종 수
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// The player after the values are applied.
			/// </summary>
			public Player player;  // 플레이어 정보
		}

		/// <summary>
		/// The indicator flag is forwarded to NetworkService.
		/// </summary>
		public WaitForResponse<CheatService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatService>();
		}
	}
}
