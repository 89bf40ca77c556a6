// The start: builds the game's scene and plays it with commands read from standard input, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		GameScene scene = GameScene.Build();
		string line;
		while (!scene.Quit && (line = Console.ReadLine()) != null)
		{
			string output = scene.Execute(line);
			if (output.Length > 0)
				Console.WriteLine(output);
		}
	}
}
