using System;
using DorteTor.Service.Param;

namespace DorteTor.Service
{
	/// <summary>
	/// Start-up call that returns server and CDN endpoints.
	/// </summary>
	public class ClientInitService : ProtocolServiceBase
	{
		public ClientInitService.RequestContext Context = new ClientInitService.RequestContext();

		/// <summary>
		/// The short path /ci is the fixed key the server expects.
		/// </summary>
		public string Url { get { return "/ci"; } }

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public string device;  // 디바이스 정보
			public string ver_name;  // 버전 이름
			public int ver_code;  // 버전 값
			/// <summary>
			/// The environment decides which endpoints come back.
			/// </summary>
			public string env;  // 개발, 스토어, 사내 정보
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			/// <summary>
			/// These describe the allowed client version, compared against ver_name and ver_code.
			/// </summary>
			public string gd_ver_name;  // 가능 버전 이름
			public int gd_ver_code;  // 가능 버전 값
			public string gd_cdn_url;  // CDN 주소
			/// <summary>
			/// Later game calls go to this host and port.
			/// </summary>
			public string gs_host;  // 게임 서버 주소
			public int gs_port;  // 게임 서버 포트
		}

		/// <summary>
		/// The indicator flag is forwarded to NetworkService.
		/// </summary>
		public WaitForResponse<ClientInitService, ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<ClientInitService, ResponseContext>(this, Context, _showIndicator);
		}

		static public ClientInitService Spawn()
		{
			return ProtocolServicePool.Spawn<ClientInitService>();
		}
	}
}
