// A game: entering it, bets, a round's end with its ticket, claims, cancels and auto-claim
// (UIManager, GameController, GameCentre, PrinterJob against the server stand-in).
using GameServer;
using Xunit;

public class GameTests
{
	const string G = "Canvas/TC1/";

	[Fact]
	public void EnteringAGameShowsItsRoundTimerAndOpenBetting ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			Assert.Equal ("Place your bets", App.Text (G + "statusTxt"));
			Assert.Equal ("1", App.Text (G + "roomIdTxt"));
			// The default round is 120 s, so just after entering the timer reads at most 120; the
			// lower bound of 100 leaves room for the time spent logging in and entering.
			Assert.InRange (int.Parse (App.Text (G + "timerTxt")), 100, 120);
			Assert.Equal ("TRIPLE CHANCE TIMER", App.Text ("Canvas/Header/GameTab/Text"));
			Assert.Equal ("DEMO", App.Text ("Canvas/Header/userNameTxt"));
			Assert.Equal ("10000", app.Balance);
			Assert.False (App.Shown ("Canvas/Front/Lobby"));
		}
	}

	[Fact]
	public void BetsDoubleAndClearMoveBalanceAndInPlay ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			// Double stays off until a bet is on the board.
			Assert.Equal ("not interactable", App.State (G + "Double"));
			// Two chips of 10 on seats 7 and 55: the balance drops by 20 to 9980 and 20 is in
			// play.
			app.Bet ("TC1", 10, "7", "55");
			Assert.Equal ("9980", app.Balance);
			Assert.Equal ("20", App.Text (G + "inPlayTxt"));
			Assert.Equal ("10", App.Text (G + "Board/55/betTxt"));

			// Double doubles every placed bet: each seat goes from 10 to 20, in play from 20 to
			// 40, and another 20 leaves the balance, giving 9960.
			app.Do ("click " + G + "Double");
			app.WaitForText (G + "inPlayTxt", "40");
			Assert.Equal ("9960", app.Balance);
			Assert.Equal ("20", App.Text (G + "Board/7/betTxt"));

			// Clear returns the whole 40, empties the seats' bet texts and turns Double off again.
			app.Do ("click " + G + "Clear");
			app.WaitForText (G + "inPlayTxt", "0");
			Assert.Equal ("10000", app.Balance);
			Assert.Equal ("", App.Text (G + "Board/7/betTxt"));
			Assert.Equal ("not interactable", App.State (G + "Double"));
		}
	}

	[Fact]
	public void BobIsRefusedARoomNotHisAndABetAboveHisBalance ()
	{
		using (App app = new App ()) {
			app.Login ("bob", "bob1");
			app.Do ("click Canvas/Front/Lobby/Games/STW1");
			app.WaitForText ("Canvas/AlertDialog/Message", "You are not authorized to join this room...");
			app.Do ("click Canvas/AlertDialog/OkButton");
			app.EnterGame ("TC1");
			// Bob starts with 200, so a 500 chip is refused by the server and neither the balance
			// nor the in-play amount moves.
			app.Do ("click " + G + "Chips/Chip500");
			app.Do ("click " + G + "Board/7");
			app.WaitForText (G + "statusTxt", "Bet not accepted");
			Assert.Equal ("200", app.Balance);
			Assert.Equal ("0", App.Text (G + "inPlayTxt"));
		}
	}

	[Fact]
	public void ARoundEndsWithTicketResultBalanceAndTheNextRound ()
	{
		using (App app = new App (new ServerSettings { RoundSeconds = 4 })) {
			app.Login ();
			app.EnterGame ("TC1");
			app.WaitForOpenRound ();
			string round = App.Text (G + "roomIdTxt");
			app.Bet ("TC1", 10, "7");
			string ticket = app.WaitForTicket ();
			// Once the ticket is saved the round is drawing, and Clear stays off until the next
			// round opens.
			Assert.Equal ("not interactable", App.State (G + "Clear"));
			Assert.Contains ("*** TICKET ***", app.Page);
			Assert.Contains ("Ticket ID: " + ticket, app.Page);
			Assert.Contains ("7 : 10", app.Page);
			Assert.Matches ("Game ID: \\d{3}TC\\d{3}", app.Page);

			// The server sends the result and the next round's reset together.
			app.WaitForText (G + "roomIdTxt", (int.Parse (round) + 1).ToString (), 5);
			string result = App.Text (G + "resultTxt");
			Assert.Matches ("^\\d{3}$", result);
			Assert.StartsWith (result, App.Text (G + "spinHistoryTxt"));
			// The stake stays taken whatever the result, because winnings reach the balance only
			// through a claim.
			Assert.Equal ("9990", app.Balance);
			Assert.Equal ("0", App.Text (G + "inPlayTxt"));
			Assert.Equal ("", App.Text (G + "Board/7/betTxt"));
			Assert.Equal ("Place your bets", App.Text (G + "statusTxt"));
			Assert.Equal ("interactable", App.State (G + "Clear"));
		}
	}

	[Fact]
	public void AWonTicketIsClaimedByItsNumberOnce ()
	{
		using (App app = new App (new ServerSettings { RoundSeconds = 4 })) {
			app.Login ();
			app.EnterGame ("TC1");
			app.WaitForOpenRound ();
			// One chip on each of the ten digits: one single always matches the result's digit, so
			// the ticket wins 9 of its 10.
			app.Bet ("TC1", 1, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
			string ticket = app.WaitForTicket ();
			app.WaitForText (G + "statusTxt", "Place your bets", 5);
			Assert.Equal ("9990", app.Balance);

			// An empty ticket number is refused at once, with no server answer to wait for.
			app.Do ("type " + G + "TicketNo ");
			app.Do ("click " + G + "Claim");
			Assert.Equal (Constants.INVALID_CLAIM, App.Text (G + "statusTxt"));

			app.Do ("type " + G + "TicketNo " + ticket);
			app.Do ("click " + G + "Claim");
			app.WaitForText (G + "statusTxt", "Ticket " + ticket + " claimed");
			// The claim adds the 9 won: 9990 + 9 = 9999.
			Assert.Equal ("9999", app.Balance);
			string claimPage = app.Page.Substring (app.Page.IndexOf ("*** CLAIM ***"));
			Assert.Contains ("Ticket ID: " + ticket, claimPage);
			Assert.Contains ("Won: 9", claimPage);

			// The same number is still typed in; the server refuses a second claim and the balance
			// stays at 9999.
			app.Do ("click " + G + "Claim");
			app.WaitForText (G + "statusTxt", Constants.INVALID_CLAIM);
			Assert.Equal ("9999", app.Balance);
		}
	}

	[Fact]
	public void ATicketIsCancelledWhileItsRoundDrawsAndNotTwice ()
	{
		using (App app = new App (new ServerSettings { RoundSeconds = 6 })) {
			app.Login ();
			app.EnterGame ("TC1");
			app.WaitForOpenRound ();
			app.Bet ("TC1", 10, "7");
			string ticket = app.WaitForTicket ();
			app.Do ("type " + G + "TicketNo " + ticket);
			app.Do ("click " + G + "Cancel");
			// The cancel must be answered within 1.2 s, while the 6 s round is still drawing.
			app.WaitForText (G + "statusTxt", "Ticket " + ticket + " cancelled", 1.2);
			// Cancelling returns the 10 staked, bringing the balance back to 10000, and prints a
			// cancel page.
			Assert.Equal ("10000", app.Balance);
			Assert.Contains ("*** CANCEL ***", app.Page);

			app.Do ("click " + G + "Cancel");
			app.WaitForText (G + "statusTxt", Constants.TICKET_CANCEL_FAILED);
			Assert.Equal ("10000", app.Balance);
		}
	}

	[Fact]
	public void AutoClaimIsWhatTheServerAnswersAndKeeps ()
	{
		using (App app = new App ()) {
			app.Login ();
			app.EnterGame ("TC1");
			Assert.Equal ("off", App.State (G + "AutoClaim"));
			app.Do ("click " + G + "AutoClaim");
			// The newline makes the match end at the state, so "on" has to be the whole state
			// shown on that line.
			app.WaitFor (G + "AutoClaim [Toggle] on\n");

			// The restart keeps the same server, so the toggle comes back on from the server's
			// answer.
			app.Restart ();
			app.Login ();
			app.EnterGame ("TC1");
			Assert.Equal ("on", App.State (G + "AutoClaim"));
			app.Do ("click " + G + "AutoClaim");
			app.WaitFor (G + "AutoClaim [Toggle] off\n");
		}
	}
}
