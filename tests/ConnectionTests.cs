// Losing the game server while in a game: a lag over 5 s and the server's stop both return to the
// login panel with the retry panel and the alert (GameController.OnPingPong, the "stop" answer).
using Aptitude;
using GameServer;
using Xunit;

public class ConnectionTests
{
	static void AssertBackAtLogin (App app)
	{
		Assert.True (App.Shown ("Canvas/Front/Login/LoginButton"));
		Assert.True (App.Shown ("Canvas/RetryPanel/Text"));
		Assert.Equal ("Unable to connect server...", App.Text ("Canvas/AlertDialog/Message"));
		Assert.False (App.Shown ("Canvas/Header"));
		Assert.False (App.Shown ("Canvas/Front/Lobby"));
	}

	[Fact]
	public void ALagOverFiveSecondsReturnsToLogin ()
	{
		using (App app = new App (new ServerSettings { RoundSeconds = 120, PongDelayMs = 6000 })) {
			app.Login ();
			app.EnterGame ("TC1");
			app.WaitFor ("Canvas/RetryPanel/Text [Text]", 12);
			AssertBackAtLogin (app);
		}
	}

	[Fact]
	public void TheServersStopReturnsToLogin ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			app.Server.Stop ();
			app.WaitFor ("Canvas/RetryPanel/Text [Text]", 5);
			app.Do ("wait 0.5");
			AssertBackAtLogin (app);
		}
	}
}

public class LagRuleTests
{
	// The lag rule in GameController.OnPingPong: up to 5 s the countdown moves on by the lag
	// rounded up, once until the server's countdown sets it again; over 5 s the game is left.
	[Fact]
	public void LagMovesTheTimerUpToFiveSecondsAndLeavesTheGameAbove ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			GameController gc = GameController.Instance;
			UIManager ui = UIManager.Instance;
			int time = ui.gameTime;
			gc.lagProcessed = false;
			gc.OnPingPong (1300);
			Assert.Equal (time - 2, ui.gameTime);
			gc.OnPingPong (1300);
			Assert.Equal (time - 2, ui.gameTime);

			gc.lagProcessed = false;
			gc.OnPingPong (5000);
			Assert.Equal (time - 7, ui.gameTime);
			Assert.False (ui.login.activeSelf);

			gc.lagProcessed = false;
			gc.OnPingPong (5200);
			Assert.True (ui.login.activeSelf);
			Assert.True (ui.retryConPanel.activeSelf);
		}
	}
}
