using System;
using System.Linq;
using System.Windows.Forms;

namespace KAdminView
{
/// <summary>
/// Start of the licensing tool: the first argument names the command (activate, deactivate or
/// register), the rest go to its Body, whose result is the exit code.
/// </summary>
static class Program
{
	[STAThread]
	static int Main (string[] args)
	{
		Application.EnableVisualStyles ();
		string[] rest = args.Skip (1).ToArray ();
		switch (args.Length > 0 ? args [0].ToLowerInvariant () : "")
		{
		case "activate":
			return new Activate ().Body (rest);
		case "deactivate":
			return new Deactivate ().Body (rest);
		case "register":
			return new Register ().Body (rest);
		}
		Console.Error.WriteLine ("Usage: KAdminView activate|deactivate|register [arguments]");
		return 2;
	}
}
}
