// Start (version check), login, remember-me, the password change and closing: Loader, Login, LobbyCS, the header.
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SameVersionShowsTheLoginPanel ()
	{
		using (App app = new App ()) {
			// The login username field appearing shows startup has passed the version check; the
			// update panel must then stay hidden.
			app.WaitFor ("Canvas/Front/Login/Username [InputField]");
			Assert.False (App.Shown ("Canvas/UpdatePanel"));
		}
	}

	[Fact]
	public void OtherServerVersionShowsTheUpdatePanel ()
	{
		// The server is given a client version of "2.0" so that it differs from the client's,
		// which should send the client to the update panel.
		using (App app = new App (new ServerSettings { ClientVersion = "2.0" })) {
			app.WaitFor ("Canvas/UpdatePanel/Message [Text]");
			Assert.Equal ("A new version is available. Please update the game.", App.Text ("Canvas/UpdatePanel/Message"));
			app.Do ("wait 0.5");
			Assert.False (App.Shown ("Canvas/Front/Login"));
		}
	}

	[Fact]
	public void NoServerShowsTheConnectionAlert ()
	{
		using (App app = new App (noServer: true)) {
			app.WaitForText ("Canvas/AlertDialog/Message", "Error Connecting to server");
			app.Do ("wait 0.5");
			Assert.False (App.Shown ("Canvas/Front/Login"));
		}
	}

	[Fact]
	public void LoginLandsInTheLobby ()
	{
		using (App app = new App ()) {
			// Login with no arguments waits for the lobby, so the assertions below run against the
			// lobby header.
			app.Login ();
			Assert.False (App.Shown ("Canvas/Front/Login/LoginButton"));
			Assert.Equal ("LOBBY", App.Text ("Canvas/Header/gameNameTxt"));
			Assert.Equal ("interactable", App.State ("Canvas/Header/KeyButton"));
		}
	}

	[Fact]
	public void CloseGameEndsThePlayerAndTheServerSession ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			// Reads the server's private sessions list by reflection; the list object is kept, so
			// later checks see the server's own changes to it.
			IList sessions = (IList)typeof (Server).GetField ("sessions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (app.Server);
			// Entering game TC1 must leave exactly one server session open before closing.
			Assert.Single (sessions);
			app.Do ("click Canvas/Header/CloseGame");
			// Closing must first stop the player, within the 5 passed here.
			app.WaitFor (() => !Player.Running, 5, "the player's end");
			// Session removal may finish after the player stops, so this polls for up to 5000 ms
			// instead of checking once.
			Assert.True (SpinWait.SpinUntil (() => sessions.Count == 0, 5000), "the server kept the session");
		}
	}

	[Fact]
	public void WrongPasswordIsRefusedWithAnAlert ()
	{
		using (App app = new App ()) {
			// Passing expectLobby: false lets Login return without waiting for the lobby.
			app.Login ("demo", "nope", expectLobby: false);
			app.WaitForText ("Canvas/AlertDialog/Message", "Wrong password for demo");
			Assert.True (App.Shown ("Canvas/Front/Login/LoginButton"));
			Assert.False (App.Shown ("Canvas/Front/Lobby"));
		}
	}

	[Fact]
	public void RememberMeFillsTheNextStart ()
	{
		using (App app = new App ()) {
			// The toggle must start off, so the click below turns it on.
			app.WaitFor ("Canvas/Front/Login/RememberMe [Toggle] off");
			app.Do ("click Canvas/Front/Login/RememberMe");
			app.Login ("alice", "alice1");
			app.Restart ();
			app.WaitFor ("Canvas/Front/Login/Username [InputField]");
			Assert.Equal ("alice", App.Text ("Canvas/Front/Login/Username"));
			Assert.Equal ("alice1", App.Text ("Canvas/Front/Login/Password"));
			Assert.Equal ("on", App.State ("Canvas/Front/Login/RememberMe"));
		}
	}

	[Fact]
	public void WithoutRememberMeTheNextStartIsBlank ()
	{
		using (App app = new App ()) {
			app.Login ("alice", "alice1");
			app.Restart ();
			app.WaitFor ("Canvas/Front/Login/Username [InputField]");
			Assert.Equal ("", App.Text ("Canvas/Front/Login/Username"));
			Assert.Equal ("off", App.State ("Canvas/Front/Login/RememberMe"));
			// Reads the prefs file directly to check the password was not saved, not just that the
			// form is blank.
			Assert.DoesNotContain ("alice1", File.ReadAllText (app.Prefs));
		}
	}

	[Fact]
	public void PasswordChangeClosesTheDialogOrSaysTheOldOneIsWrong ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.Do ("click Canvas/Header/KeyButton");
			app.Do ("type Canvas/PasswordDialog/OldPassword wrong");
			app.Do ("type Canvas/PasswordDialog/NewPassword next");
			app.Do ("click Canvas/PasswordDialog/Submit");
			app.WaitForText ("Canvas/AlertDialog/Message", Constants.PASSWORD_CHANGED_INVALID);
			// A wrong old password leaves the dialog open for another try.
			Assert.True (App.Shown ("Canvas/PasswordDialog/Submit"));

			// Only the old password is typed again; the new password field still holds "next" from
			// before.
			app.Do ("type Canvas/PasswordDialog/OldPassword demo");
			app.Do ("click Canvas/PasswordDialog/Submit");
			app.WaitForText ("Canvas/AlertDialog/Message", Constants.PASSWORD_CHANGED_MSG);
			Assert.False (App.Shown ("Canvas/PasswordDialog"));
		}
	}
}
