// Drives the start's own scene as a user would: typed commands through Host, frames through the player loop.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test drives one shared engine through these statics, which is why the assembly turns off
/// parallel runs.
/// </summary>
public static class Game
{
	// A fresh engine, the start's scenes, no save file; the loading scene has loaded the game
	public static void Start()
	{
		PlayerLoop.Reset();
		Host.Setup(null);
		PlayerLoop.Run(1);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Host.Execute(c);
		}
	}

	public static T Find<T>(string path) where T : Component
	{
		// GameObject.Find gives null for a missing or inactive object, and GetComponent then
		// throws.
		return GameObject.Find(path).GetComponent<T>();
	}

	public static string Text(string path)
	{
		return Find<UILabel>(path).text;
	}

	public static GameData Data { get { return Find<GameData>("UI/Managers"); } }

	// From the title into the battle of the stage chosen in the current big level
	public static void Fight(int stage)
	{
		// The path starts at the title. The stage tap picks within the selected difficulty.
		Do("tap UI/Title/Start", "tap UI/Map/Grassland", "tap UI/StageSelect/Stage" + stage, "wait 1", "tap UI/TeamSetup/Fight", "wait 1");
	}
}
