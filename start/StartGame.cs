using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// What the Unity player does at launch: sets the engine up, registers every scene the game loads and loads the first, MainMenu.
// Program and the tests both start the game here.
public static class StartGame
{
	// The repository folder above dir (the one holding Game.csproj), or null.
	static string Repo(string dir)
	{
		while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
			dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
		return dir;
	}

	// This file's folder when it was built (for builds whose output lies outside the repository).
	static string Here([CallerFilePath] string path = "")
	{
		return Path.GetDirectoryName(path);
	}

	public static void Setup(string saveFolder)
	{
		EngineHost.Reset();
		EngineHost.ResourcesPath = Path.Combine(Repo(AppContext.BaseDirectory) ?? Repo(Here()), "Resources");
		Directory.CreateDirectory(saveFolder);
		Application.persistentDataPath = Path.GetFullPath(saveFolder);
		UnityEngine.Random.seed = 1;
		// The bottom bar's blank art, in every scene, is as high as the bar around the slots (it takes the taps over it).
		SceneKit.Blank("HUD").height = 120;
		EngineHost.RegisterScene("MainMenu", MainMenuScene.Build);
		EngineHost.RegisterScene("Loading", LoadingScene.Build);
		EngineHost.RegisterScene("ShopScene", ShopSceneScene.Build);
		EngineHost.RegisterScene("Dreams", DreamsScene.Build);
		EngineHost.RegisterScene("Shoop", ShoopScene.Build);
		EngineHost.LoadLevelNow("MainMenu");
		Driver.Booted();
	}
}
