/*
 * Builds one server request: callers set the Context fields, call Request to hand this instance
 * and Context to NetworkService, and await the returned WaitForResponse, whose typed
 * ResponseContext holds the reply. Instances come from ProtocolServicePool through Spawn rather
 * than the constructor.
 */
using System;
using UnityEngine;

namespace DorteTor.Service
{
	public class GameRunService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
			public string id;
			public string device;
			public string device_id;
			public string device_name;
			public string platform;
			public string platform_id;
			public string lang;
			public string pf_img;
			public string ver_name;
			public int ver_code;
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public string pause_time;
			public string block_time;
			public string withdraw_time;
			public bool attendance_flag;
			public string nickname;
			public int level;
		}

		public GameRunService()
		{
		}

		public string Url { get { return "/gameRun"; } }
		/// <summary>
		/// _showIndicator defaults to true and is passed to NetworkService.Request unchanged.
		/// </summary>
		public WaitForResponse<GameRunService, GameRunService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<GameRunService, GameRunService.ResponseContext>(this, Context, _showIndicator);
		}

		public static GameRunService Spawn()
		{
			return ProtocolServicePool.Spawn<GameRunService>();
		}
	}
}
