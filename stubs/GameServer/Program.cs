// A plain stand-in for the game's server: the console program. Settings come from the environment
// (CLIENT_VERSION, ROUND_SECONDS, PONG_DELAY_MS, USERS_FILE); it runs until Ctrl+C or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main ()
		{
			ServerSettings settings = ServerSettings.FromEnvironment ();
			Server server = Server.Start (settings);
			Console.WriteLine ("Game server stand-in on 127.0.0.1: game " + Server.GamePort + ", version " + Server.VersionPort
				+ ", history " + Server.HistoryPort + " (client version " + settings.ClientVersion + ", rounds of " + settings.RoundSeconds + " s)");
			ManualResetEventSlim quit = new ManualResetEventSlim ();
			Console.CancelKeyPress += (sender, e) => {
				e.Cancel = true;
				quit.Set ();
			};
			using (PosixSignalRegistration.Create (PosixSignal.SIGTERM, context => {
				context.Cancel = true;
				quit.Set ();
			})) {
				quit.Wait ();
			}
			server.Stop ();
			Console.WriteLine ("Game server stand-in stopped");
		}
	}
}
