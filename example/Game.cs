using System;
using System.IO;
using UnityEngine;

// The host's part, shared by the start and the tests: the game server stand-in, the data folder,
// the scene table, and running frames.
public static class Game
{
	public static GameServer.Server Server { get; private set; }

	public static string DataPath { get; private set; }

	// Starts the game server stand-in (once a process) and points the game's server names at it.
	public static GameServer.Server StartServer()
	{
		if (Server == null)
		{
			Server = new GameServer.Server(Path.Combine(AppContext.BaseDirectory, "Resources", "DataStorage"));
			Server.Start();
			Environment.SetEnvironmentVariable("WWW_HOSTS", Server.HostsSetting);
		}
		return Server;
	}

	// A fresh engine over the given data folder (a new temp folder when null).
	public static void Boot(string dataPath = null)
	{
		StartServer();
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "discopanda-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(DataPath, "files"));
		Host.Reset();
		FB.StandInReset();
		GoogleIAB.StandInReset();
		PlayGameServices.StandInReset();
		// As on the device, persistentDataPath is a folder inside the app's own one (LCStorage saves beside it).
		Host.SetPersistentDataPath(Path.Combine(DataPath, "files"));
		Host.SetBuildScenes(Scenes.BuildOrder);
		Host.SetSceneLoader(Scenes.Load);
	}

	public static void LoadScene(string name)
	{
		Application.LoadLevel(name);
		Host.RunFrame();
	}

	public static bool RunUntilScene(string name, int maxFrames = 3000)
	{
		return Host.RunUntil(() => Application.loadedLevelName == name, maxFrames);
	}

	// Clicks the first live object carrying the component named (a button class), through the engine's click.
	public static bool Click(string componentName)
	{
		Type type = typeof(GameStart).Assembly.GetType(componentName);
		Component target = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as Component;
		if (target == null)
			return false;
		Host.Click(target.gameObject);
		Host.RunFrames(3);
		return true;
	}
}
