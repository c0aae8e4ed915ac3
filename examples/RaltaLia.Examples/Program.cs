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
				case "core": return CoreExample.Run();
				case "acquisition": return AcquisitionExample.Run();
				case "ems": return EmsExample.Run();
				case "controls": return ControlsExample.Run();
				case "settings": return SettingsExample.Run(args.Length > 1 ? args[1] : "");
				case "graph": return GraphExample.Run();
				case "drawing": return DrawingExample.Run();
				case "lv8960": return LV8960Example.Run();
				default:
					Console.WriteLine("usage: RaltaLia.Examples.exe <part>");
					return 1;
			}
		}
	}
}
