// Stands in for Unity's player on a phone: boots the game and runs its frames, with typed lines as the device.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace Player
{
	static class Program
	{
		// dotnet run --project Player [-- --data DIR] [--port N]
		static void Main(string[] args)
		{
			string data = Path.Combine(Directory.GetCurrentDirectory(), ".playerdata");
			int port = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")))
				.RootElement.GetProperty("port").GetInt32();
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--data") data = Path.GetFullPath(args[++i]);
				else if (args[i] == "--port") port = int.Parse(args[++i]);
			}

			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			using (PlayerBoot.Start(data, port))
			{
				while (!EngineHost.QuitRequested && !lines.IsCompleted)
				{
					EngineHost.Frame();
					if (lines.TryTake(out string command))
					{
						string screen = EngineHost.Command(command);
						if (screen.Length > 0)
							Console.WriteLine(screen);
					}
				}
			}
		}
	}
}
