/*
 * Calls "/cheat/gameRun" with nickname, device and language strings, and receives pause time,
 * attendance flag, nickname and level. Its string request fields stay null until assigned, while
 * int fields default to zero.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class CheatGameRunService : ProtocolServiceBase
	{
		public CheatGameRunService.RequestContext Context = new CheatGameRunService.RequestContext();

		public string Url { get { return "/cheat/gameRun"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public string nickname;  // 닉네임
			public string device;  // 디바이스 정보
			public string lang;  // 언어 정보
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// Returned as a string, not as a time type.
			/// </summary>
			public string pause_time;
			public bool attendance_flag;
			public string nickname;
			public int level;
		}

		public WaitForResponse<CheatGameRunService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<CheatGameRunService, ResponseContext>(this, Context, _showIndicator);
		}

		static public CheatGameRunService Spawn()
		{
			return ProtocolServicePool.Spawn<CheatGameRunService>();
		}
	}
}
