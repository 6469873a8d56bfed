using System;
using UnityEngine;

// Starts the game as Unity would: the first scene, then frames until the lobby (or the scene asked for).
// Usage: dotnet run --project example [-- --scene NAME] [--click ButtonClass] [--until SCENE] [--data FOLDER] [--frames N]
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "AssetBundleLoad", click = null, until = "RankingList", data = null;
		int frames = 6000;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = args[i + 1]; break;
				case "--click": click = args[i + 1]; break;
				case "--until": until = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--frames": frames = int.Parse(args[i + 1]); break;
				default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
			}
		}
		using (GameServer.Server server = Game.StartServer())
		{
			Game.Boot(data);
			Console.WriteLine("data folder: " + Game.DataPath);
			Game.LoadScene(scene);
			if (click != null)
			{
				Type button = typeof(GameStart).Assembly.GetType(click);
				Host.RunUntil(() => button != null && UnityEngine.Object.FindObjectOfType(button) != null, frames);
				Console.WriteLine(Game.Click(click) ? "clicked " + click : "no " + click + " in " + Application.loadedLevelName);
			}
			bool reached = Game.RunUntilScene(until, frames);
			Console.WriteLine(reached ? "reached " + until : "stopped in " + Application.loadedLevelName + " after " + frames + " frames");
			return reached ? 0 : 1;
		}
	}
}
