/*
 * Fetches the lobby state in one reply: player, items, fishes, gifts, fishlog, aquariums,
 * missions, tutorial, contentstutorial, active_ds_prdcts, server_time and bag_filled. The request
 * has no fields of its own, so Request can be called right after Spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor.Service
{
	public class LobbyService : ProtocolServiceBase
	{
		public RequestContext Context = new RequestContext();

		[Serializable]
		public class RequestContext : RequestContextBase
		{
		}

		[Serializable]
		public class ResponseContext : ResponseContextBase
		{
			public int bag_filled;
			public Param.Player player;
			public List<Param.Item> items;
			public List<Param.Fish> fishes;
			public List<Param.Gift> gifts;
			public List<Param.CaughtFish> fishlog;
			public List<Param.Aquarium> aquariums;
			public List<Param.Mission> missions;
			public Param.Tutorial tutorial;
			public List<Param.ContentsTutorialType> contentstutorial;
			public List<Param.DSProductInfo> active_ds_prdcts;
			/// <summary>
			/// server_time is a string, so any time comparison needs the caller to parse it.
			/// </summary>
			public string server_time;
		}

		public LobbyService()
		{
		}

		public string Url { get { return "/lobby"; } }
		public WaitForResponse<LobbyService, LobbyService.ResponseContext> Request(bool _showIndicator = true)
		{
			return NetworkService.Request<LobbyService, LobbyService.ResponseContext>(this, Context, _showIndicator);
		}

		public static LobbyService Spawn()
		{
			return ProtocolServicePool.Spawn<LobbyService>();
		}
	}
}
