/*
 * Reports a failed fishing attempt to "/fishing/fail", sending whether a predator was seen and the
 * remaining HP. It receives retry info and predator rate info for the fishing spot. Spawn, set
 * both Context fields, then call Request.
 */
using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	public class FishingFailService : ProtocolServiceBase
	{
		public FishingFailService.RequestContext Context = new FishingFailService.RequestContext();

		public string Url { get { return "/fishing/fail"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public int predator_seen;  // 0 : 포식자 미목격, 1 : 포식자 목격
			/// <summary>
			/// Sent as a plain int, with no range check in this class.
			/// </summary>
			public int remain_hp;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public RetryInfo retry_info;  // 낚시터 재도전 정보
			public PredatorRateInfo predator_rate;  // 낚시터 포식, 포식을 목격 정보
		}

		public WaitForResponse<FishingFailService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<FishingFailService, ResponseContext>(this, Context, _showIndicator);
		}

		static public FishingFailService Spawn()
		{
			return ProtocolServicePool.Spawn<FishingFailService>();
		}
	}
}
