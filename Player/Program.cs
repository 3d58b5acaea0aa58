// The start: plays the engine player's part and no more. It registers each scene of
// AppApplicationManager.eRoom as one GameObject holding its App*SceneSetting component, loads the
// first (Caution) and runs the engine stand-in's frame loop, each frame paced to its time step in
// real time as a device runs it; the game logs through Debug.Log.
using System;
using UnityEngine;

static class Program
{
	/// <summary> Frames run when the command line gives none (10 s at the game's 30 fps). </summary>
	const int DEFAULT_FRAMES = 300;

	static int Main(string[] args)
	{
		int frames = DEFAULT_FRAMES;
		if (args.Length > 0 && (!int.TryParse(args[0], out frames) || frames < 0))
		{
			Console.Error.WriteLine("usage: Player [frames]   (default " + DEFAULT_FRAMES + ")");
			return 2;
		}

		string first = null;
		for (var room = (AppApplicationManager.eRoom)0; room < AppApplicationManager.eRoom.RoomMax; room++)
		{
			string name = room.ToString();
			Type setting = typeof(AppSceneSetting).Assembly.GetType("App" + name + "SceneSetting");
			if (setting == null)
			{
				Console.Error.WriteLine("no scene setting class App" + name + "SceneSetting");
				return 1;
			}
			EngineLoop.RegisterScene(name, () => new GameObject(setting.Name).AddComponent(setting));
			if (first == null)
			{
				first = name;
			}
		}

		EngineLoop.PaceToRealTime = true;
		EngineLoop.LoadSceneNow(first);
		int run = EngineLoop.Run(frames);
		Console.WriteLine("[Player] " + run + " frames run, scene '" + Application.loadedLevelName + "'");
		return 0;
	}
}
