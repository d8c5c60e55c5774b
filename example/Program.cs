// The start: plays Unity's part for the game's scripts. It builds each scene's objects in code, then
// reads commands from standard input, one a line, and plays frames only when told.
using System;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Commands commands;
			try
			{
				commands = Commands.Start(args);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
				Console.Error.WriteLine("usage: dotnet run --project example -- [--scene INDEX|NAME] [--platform NAME] [--screen WxH] [--data DIR]");
				return 2;
			}
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!commands.Execute(line))
					break;
			}
			return 0;
		}
	}
}
