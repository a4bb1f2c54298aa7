// Test helper: a clean world with the start program's scenes, driven by its own commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	static bool registered;
	static readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected Play()
	{
		if (!registered) { Commands.Register(); registered = true; }
		Engine.Clear();
		PlayerPrefs.Open(null);
		AudioListener.volume = 1;
		Console.SetOut(output);
		Application.LoadLevel("Splash");
		Engine.Step();
	}

	public void Dispose() { Console.SetOut(console); }

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines) Commands.Run(line);
	}

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static string Tex(string name) => Get<Renderer>(name).material.mainTexture.name;
	protected static string Secure(string key) => SecurePlayerPrefs.GetString(key, Something.instance.something);

	// From the splash to the main menu, as a player starts.
	protected static void ToMenu() => Do("wait 8");

	// From the splash through the menu into level 1 in a mode, until the player can move.
	protected static void ToLevel(string mode) =>
		Do("wait 8", "click menuLevelSelect", "wait 1.2", "click level1", "wait 0.3", "click " + mode + "1", "wait 4", "wait 7");
}
