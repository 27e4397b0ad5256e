// Stands in for the phone's Unity start: the game server stand-in, the engine's data folder and the first scene.
using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class PlayerBoot
	{
		/// <summary>
		/// Starts the server stand-in on 127.0.0.1 (port 0 = a free one), gives the engine the data
		/// folder and src/Resources, points the scene data's $SERVER_URL and the web hosts at the server and loads
		/// Entry. The caller runs the frames and disposes the server.
		/// </summary>
		public static Server Start(string dataFolder, int port)
		{
			string resources = FindResources();
			var server = new Server(port, dataFolder, Path.Combine(resources, "new_table"));
			EngineHost.Init(dataFolder, resources);
			EngineHost.Variables["SERVER_URL"] = server.Url;
			// The "more games" list's host (MoreManager) is the server stand-in too.
			EngineHost.Hosts["https://cdn.example"] = server.Url;
			SceneManager.LoadScene("Entry");
			return server;
		}

		static string FindResources()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string resources = Path.Combine(dir.FullName, "src", "Resources");
					if (Directory.Exists(resources))
						return resources;
				}
			throw new DirectoryNotFoundException("src/Resources not found above " + AppContext.BaseDirectory);
		}
	}
}
