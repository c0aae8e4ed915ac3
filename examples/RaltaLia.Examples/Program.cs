using System;

namespace RaltaLia.Examples
{
	/// <summary>
	/// Runs one short example of a library part that the program does not join, chosen by the
	/// word on the command line.
	/// </summary>
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			string part = args.Length > 0 ? args[0] : "";
			switch (part)
			{
				case "drawing": return DrawingExample.Run();
				default:
					Console.WriteLine("usage: RaltaLia.Examples.exe <part>");
					return 1;
			}
		}
	}
}
