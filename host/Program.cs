// The start: `dotnet run --project host [-- SCENE]` builds scene 0 (or SCENE) and takes one command a line on standard input.
using System;

public static class Program {
	public static void Main(string[] args) {
		Console.Write(Commands.Begin(args.Length > 0 ? int.Parse(args[0]) : 0));
		string line;
		while (!Commands.Quitting && (line = Console.ReadLine()) != null) {
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			Console.Write(Commands.Run(line));
		}
	}
}
