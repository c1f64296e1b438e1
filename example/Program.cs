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
		PlayerLoop.Run(1);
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
	}
}
