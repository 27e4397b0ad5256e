/*
 * Marks a mission cleared through "/cheat/mission/clear" using its table index, and returns the
 * mission's resulting state. Spawn an instance, set Context.mission_idx, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatMissionClearService : ProtocolServiceBase
	{
		public CheatMissionClearService.RequestContext Context = new CheatMissionClearService.RequestContext();

		public string Url { get { return "/cheat/mission/clear"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int mission_idx;  // DB에 있는 미션 테이블 인덱스
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public Mission mission;  // 미션 정보
		}

		/// <summary>
		/// _showIndicator defaults to true and is passed straight through to
		/// NetworkService.Request.
		/// </summary>
		public WaitForResponse<CheatMissionClearService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatMissionClearService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatMissionClearService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatMissionClearService>();
		}
	}
}
