// The start: does Unity's part (scenes, frames, input, a text screen) and reads typed commands.
// Usage: dotnet run --project example [save file]   (commands on standard input, or a file of them)
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		UILabel.echo = true;
		Host.Setup(args.Length > 0 ? args[0] : "mangohero.prefs");
		// loading and the title's coming in take their time, as on the phone: the map reads the
		// open big levels from the save only after the first second (IsLocked.OnEnable)
		PlayerLoop.Run(2);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			if (!Host.Execute(line))
			{
				break;
			}
		}
		Application.Quit();		// as Unity quits: the scene's objects are destroyed
	}
}
