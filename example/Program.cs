using System;
using System.IO;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Terminal;
using Brarovo.Front.Api.WebServer;

namespace Example
{
	/// <summary>
	/// Does the front's part for the web server plug-in: fills PluginContext with the terminal's data
	/// from a JSON file and a data folder, creates the plug-in, and passes on what is typed on
	/// standard input. A line that is a JSON object is a message from the kitchen-display balancer;
	/// "cafe-session-opening" opens a cafe session; the end of input stops the plug-in.
	/// </summary>
	internal static class Program
	{
		private const string BalancerSource = "Brarovo.Front.Api.KDSBalancePlugin.Data";

		private static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("Usage: Example.exe TERMINAL.json [DATA_FOLDER]");
				return 2;
			}

			var operations = TerminalOperationService.Load(args[0]);
			var dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
			PluginContext.Initialize(dataFolder, operations, reason => Environment.Exit(1));

			using (new WebServerPlugin())
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					line = line.Trim();
					if (line == "cafe-session-opening")
						PluginContext.Notifications.RaiseCafeSessionOpening();
					else if (line.StartsWith("{"))
						operations.SendExternalNotification(BalancerSource, line);
				}
			}

			return 0;
		}
	}
}
