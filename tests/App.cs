// The shared harness: a fresh server stand-in, the example's scenes on the player, and the
// player's commands. Tests run one at a time: the engine's state is static.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public sealed class App : IDisposable
{
	public Server Server;
	public readonly string Prefs = Path.GetTempFileName (), Printed = Path.GetTempFileName ();

	// Starts the server (unless settings is null and noServer) and the program at its Loader.
	public App (ServerSettings settings = null, bool noServer = false)
	{
		Environment.SetEnvironmentVariable ("GAME_SERVER_IP", "127.0.0.1");
		Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", Prefs);
		Environment.SetEnvironmentVariable ("PRINTER_OUT", Printed);
		File.Delete (Prefs);
		if (!noServer)
			Server = Server.Start (settings ?? new ServerSettings { RoundSeconds = 120 });
		Restart ();
	}

	// A fresh start of the player on the same server and files.
	public void Restart ()
	{
		Scenes.Setup ();
		Player.Start ("Loader");
	}

	public string Do (string command) { return Player.Do (command); }

	public static string Screen { get { return Player.Screen (); } }

	// The text (or input text) a screen line shows for the path; null when it is not on screen.
	public static string Text (string path)
	{
		Match m = Regex.Match (Screen, "^" + Regex.Escape (path) + " \\[(?:Text|InputField)\\] \"(.*)\"", RegexOptions.Multiline);
		return m.Success ? m.Groups [1].Value : null;
	}

	// The state after the kind on a screen line: "interactable", "on", "off", ...; null when not shown.
	public static string State (string path)
	{
		Match m = Regex.Match (Screen, "^" + Regex.Escape (path) + " \\[\\w+\\] (.*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups [1].Value : null;
	}

	public static bool Shown (string path) { return Screen.Contains (path + " ["); }

	public string Balance { get { return Text ("Canvas/Header/balanceTxt"); } }

	public string Page { get { return File.ReadAllText (Printed); } }

	// Lets the program run in 0.2 s steps until the condition holds.
	public void WaitFor (Func<bool> condition, double seconds = 10, string what = "condition")
	{
		DateTime end = DateTime.Now.AddSeconds (seconds);
		while (!condition ()) {
			if (DateTime.Now > end)
				throw new TimeoutException ("waited " + seconds + " s for " + what + "; screen:\n" + Screen);
			Do ("wait 0.2");
		}
	}

	public void WaitFor (string screenText, double seconds = 10)
	{
		WaitFor (() => Screen.Contains (screenText), seconds, "\"" + screenText + "\"");
	}

	public void WaitForText (string path, string text, double seconds = 10)
	{
		WaitFor (() => Text (path) == text, seconds, path + " = \"" + text + "\"");
	}

	public void Login (string user = "demo", string password = "demo", bool expectLobby = true)
	{
		WaitFor ("Canvas/Front/Login/LoginButton [Button]");
		Do ("type Canvas/Front/Login/Username " + user);
		Do ("type Canvas/Front/Login/Password " + password);
		Do ("click Canvas/Front/Login/LoginButton");
		if (expectLobby)
			WaitFor ("Canvas/Front/Lobby/Games/TC1 [Button]");
	}

	// Enters a game from the lobby and waits for its init.
	public void EnterGame (string room = "TC1")
	{
		Do ("click Canvas/Front/Lobby/Games/" + room);
		WaitFor (() => !string.IsNullOrEmpty (Text ("Canvas/" + room + "/statusTxt")), 10, room + " init");
	}

	public void Bet (string room, int chip, params string[] seats)
	{
		Do ("click Canvas/" + room + "/Chips/Chip" + chip);
		foreach (string seat in seats) {
			string inPlay = Text ("Canvas/" + room + "/inPlayTxt");
			Do ("click Canvas/" + room + "/Board/" + seat);
			WaitFor (() => Text ("Canvas/" + room + "/inPlayTxt") != inPlay, 5, "bet on " + seat);
		}
	}

	// Waits until betting is open with at least the given seconds left on the timer.
	public void WaitForOpenRound (string room = "TC1", int seconds = 3)
	{
		WaitFor (() => Text ("Canvas/" + room + "/statusTxt") == "Place your bets" && int.Parse (Text ("Canvas/" + room + "/timerTxt")) >= seconds,
			15, "an open round");
	}

	// Waits for the next saved ticket of this game and returns its id.
	public string WaitForTicket (string room = "TC1", double seconds = 15)
	{
		string status = null;
		WaitFor (() => (status = Text ("Canvas/" + room + "/statusTxt") ?? "").EndsWith (" saved"), seconds, "a saved ticket");
		return status.Split (' ') [1];
	}

	// Runs a private method of a live object.
	public static object Call (object target, string method, params object[] args)
	{
		MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		try {
			return m.Invoke (target, args);
		} catch (TargetInvocationException e) {
			throw e.InnerException;
		}
	}

	public void Dispose ()
	{
		try {
			if (Player.Running)
				Player.Quit ();
		} finally {
			if (Server != null)
				Server.Stop ();
			File.Delete (Prefs);
			File.Delete (Printed);
		}
	}
}
