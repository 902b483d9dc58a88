// The info panel: history (totals, a row's buttons, details, claim, claim all, pages), results,
// report, pay check and the print toggles (InfoPanel, Report, PageControl on the server's HTTP).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using GameServer;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks a game room's info panel through the player's commands: the ticket history with its
/// totals, row buttons, details and claims, the results list with its calendar, the report, the pay
/// check and the print toggles. Most tests start from Playing, which logs in and enters TC1 with
/// short rounds, and from PlayARound, which bets in an open round and returns the ticket id only
/// after the next round has begun, so the ticket's result is known. History rows are read from the
/// screen by name, since each row under the list content is named by its ticket id. The paging test
/// fills the server with tickets from a raw SmartFox client and moves their times back a day
/// through reflection.
/// </summary>
public class InfoPanelTests
{
	/// <summary>
	/// Screen paths for the room, its info panel, the history tab and the list content whose
	/// children are named by ticket id.
	/// </summary>
	const string G = "Canvas/TC1/", P = "Canvas/TC1/InfoPanel/", H = P + "History/", Rows = H + "Tickets/Viewport/Content/";

	// Logs in, enters TC1 and plays one round of a ticket that must win: 1 chip on each digit.
	static string PlayAWinningRound (App app)
	{
		// Ten chips of 1, one per digit: one single always matches, so the ticket plays 10 and
		// wins 9.
		return PlayARound (app, "TC1", 1, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
	}

	// Bets in an open round, waits for the ticket and the next round; returns the ticket id.
	static string PlayARound (App app, string room, int chip, params string[] seats)
	{
		app.WaitForOpenRound (room);
		string round = App.Text ("Canvas/" + room + "/roomIdTxt");
		app.Bet (room, chip, seats);
		string ticket = app.WaitForTicket (room);
		// Waiting for the round number to move makes sure the ticket's round has a result before
		// the history is read.
		app.WaitFor (() => App.Text ("Canvas/" + room + "/roomIdTxt") != round, 5, "the next round");
		return ticket;
	}

	static App Playing (double roundSeconds = 4)
	{
		App app = new App (new ServerSettings { RoundSeconds = roundSeconds });
		app.Login ();
		app.EnterGame ("TC1");
		return app;
	}

	static string[] TicketRows ()
	{
		// Each row's name is its ticket id, so the digits between the content path and "/TicketID"
		// are captured, in screen order.
		return Regex.Matches (App.Screen, "^" + Regex.Escape (Rows) + "(\\d+)/TicketID ", RegexOptions.Multiline).Select (m => m.Groups [1].Value).ToArray ();
	}

	void OpenHistory (App app)
	{
		app.Do ("click " + G + "Info");
		// The history is ready once page 1 is shown and its loading panel has gone.
		app.WaitFor (() => App.Text (H + "Pages/pageNumberTxt") == "1" && !App.Shown (H + "Loading"), 5, "the history");
	}

	[Fact]
	public void HistoryListsTicketsWithTotalsRowButtonsAndDetails ()
	{
		using (App app = Playing ()) {
			string ticket = PlayAWinningRound (app);
			OpenHistory (app);
			Assert.Equal (new[] { ticket }, TicketRows ());
			string row = Rows + ticket + "/";
			Assert.Equal ("10", App.Text (row + "BetTxt"));
			Assert.Equal ("9", App.Text (row + "WonTxt"));
			// End points are played minus won: 10 - 9 = 1.
			Assert.Equal ("1", App.Text (row + "EndPTxt"));
			Assert.Equal ("NO", App.Text (row + "ClaimTxt"));
			// The row repeats the room's last result followed by " -N".
			Assert.Equal (App.Text (G + "resultTxt") + " -N", App.Text (row + "ResultTxt"));
			Assert.Matches ("^\\d{3}TC\\d{3}$", App.Text (row + "GameIdTxt"));
			Assert.Equal ("10", App.Text (P + "playTotalT"));
			Assert.Equal ("9", App.Text (P + "wonTotalT"));
			Assert.Equal ("1", App.Text (P + "endPTotalT"));
			Assert.Equal ("0.25", App.Text (P + "commTotalTxt"));
			Assert.Equal ("not interactable", App.State (H + "Pages/Previous"));
			Assert.Equal ("not interactable", App.State (H + "Pages/Next"));

			// A won, unclaimed ticket of a drawn round can be claimed but not cancelled.
			app.Do ("click " + Rows + ticket);
			Assert.Equal ("interactable", App.State (H + "Claim"));
			Assert.Equal ("not interactable", App.State (H + "Cancel"));
			app.Do ("click " + H + "Details");
			string details = P + "Details/Bets/Viewport/Content/";
			Assert.Equal ("Single : 3", App.Text (details + "3D/Seat"));
			Assert.Equal ("1", App.Text (details + "3D/Chips"));
			// The single on the result's last digit is the one that won, and its prize is 9.
			string digit = App.Text (G + "resultTxt").Substring (2);
			Assert.Equal ("9", App.Text (details + digit + "D/Prize"));

			app.Do ("click " + H + "Claim");
			app.WaitForText (G + "statusTxt", "Ticket " + ticket + " claimed");
			Assert.Equal ("9999", app.Balance);
		}
	}

	[Fact]
	public void ClaimAllClaimsAndPrintsEveryWonTicket ()
	{
		using (App app = Playing ()) {
			// Two winning tickets cost 10 each, leaving 9980; claiming both adds 2 × 9, reaching
			// 9998, and the printed page holds a claim for each ticket.
			string first = PlayAWinningRound (app), second = PlayAWinningRound (app);
			OpenHistory (app);
			Assert.Equal ("9980", app.Balance);
			app.Do ("click " + H + "ClaimAll");
			app.WaitForText (G + "statusTxt", "2 tickets claimed");
			Assert.Equal ("9998", app.Balance);
			string claims = app.Page.Substring (app.Page.IndexOf ("*** CLAIM ***"));
			Assert.Contains ("Ticket ID: " + first, claims);
			Assert.Contains ("Ticket ID: " + second, claims);
		}
	}

	[Fact]
	public void ReportCountsTheLoadedTickets ()
	{
		using (App app = Playing ()) {
			PlayAWinningRound (app);
			OpenHistory (app);
			// The report counts what the history loaded: one ticket, 10 played, 9 won and none
			// cancelled, with end points 10 - 9 = 1.
			app.Do ("click " + P + "ReportTab");
			string r = P + "Report/";
			Assert.Equal ("1", App.Text (r + "ticketsTxt"));
			Assert.Equal ("10", App.Text (r + "playedTxt"));
			Assert.Equal ("9", App.Text (r + "wonTxt"));
			Assert.Equal ("0", App.Text (r + "cancelledTxt"));
			Assert.Equal ("1", App.Text (r + "endPointsTxt"));
			Assert.Equal ("0.25", App.Text (r + "commissionTxt"));
			// ClaimAll belongs to the history tab and is hidden once the report tab is open.
			Assert.False (App.Shown (H + "ClaimAll"));
		}
	}

	[Fact]
	public void ResultsListTodayAndTheViewButtonReloadsTheCalendarsDay ()
	{
		using (App app = Playing ()) {
			// Round 2 means round 1 has ended, so today's results hold at least one row.
			app.WaitForText (G + "roomIdTxt", "2", 8);
			app.Do ("click " + G + "Info");
			app.Do ("click " + P + "ResultTab");
			string list = P + "Results/Results/Viewport/Content/";
			app.WaitFor (list + "0R/Result [Text] \"" + App.Text (G + "resultTxt") + "\"");
			// Times keep the server's text form, zone name included.
			Assert.Matches ("^\\w{3} \\w{3} \\d\\d \\d\\d:\\d\\d:\\d\\d CEST \\d{4}$", App.Text (list + "0R/Time"));

			app.Do ("click " + P + "Results/Day/Open");
			// The day before has no rounds, so the list empties; the wait also needs View to be
			// usable again, which marks the end of the load.
			app.Do ("click " + P + "Results/Day/Popup/PreviousDay");
			app.Do ("click " + P + "Results/View");
			app.WaitFor (() => !App.Shown (list + "0R") && App.State (P + "Results/View") == "interactable", 5, "yesterday's empty list");
			Assert.Equal (DateTime.Today.AddDays (-1).ToString ("dd/MM/yyyy"), App.Text (P + "Results/Day/Date"));

			app.Do ("click " + P + "Results/Day/Open");
			// Back on today, the list fills again.
			app.Do ("click " + P + "Results/Day/Popup/NextDay");
			app.Do ("click " + P + "Results/View");
			app.WaitFor (list + "0R/Result [Text]");
		}
	}

	[Fact]
	public void FC1sHistoryAndResultsAreFC1s ()
	{
		using (App app = new App (new ServerSettings { RoundSeconds = 4 })) {
			app.Login ();
			app.EnterGame ("FC1");
			// A ticket of 10 on seat 07 in FC1; its history and results must load for FC1 and not
			// for TC1.
			string ticket = PlayARound (app, "FC1", 10, "07");
			string fc = "Canvas/FC1/InfoPanel/";
			app.Do ("click Canvas/FC1/Info");
			app.WaitFor (fc + "History/Tickets/Viewport/Content/" + ticket + "/TicketID [Text]", 5);
			app.Do ("click " + fc + "ResultTab");
			app.WaitFor (fc + "Results/Results/Viewport/Content/0R/Result [Text] \"" + App.Text ("Canvas/FC1/resultTxt") + "\"", 5);
		}
	}

	[Fact]
	public void PayCheckListsTheCurrentBetsWithTheirPrizes ()
	{
		// A 120 s round keeps the bets current while the pay check reads them.
		using (App app = Playing (120)) {
			app.Bet ("TC1", 10, "7", "55");
			app.Do ("click " + G + "Info");
			app.Do ("click " + P + "PayCheckTab");
			string single = P + "PayCheck/Single/Viewport/Content/Slot(Clone)/", dbl = P + "PayCheck/Double/Viewport/Content/Slot(Clone)/";
			Assert.Equal ("7", App.Text (single + "NumberTxt"));
			Assert.Equal ("10", App.Text (single + "BetTxt"));
			// A bet of 10 on a single shows a prize of 90, and 10 on a double shows 900.
			Assert.Equal ("90", App.Text (single + "PrizeTxt"));
			Assert.Equal ("55", App.Text (dbl + "NumberTxt"));
			Assert.Equal ("900", App.Text (dbl + "PrizeTxt"));
			// No three-digit seat was bet, so the triple list has no slot.
			Assert.False (App.Shown (P + "PayCheck/Triple/Viewport/Content/Slot(Clone)"));
		}
	}

	[Fact]
	public void ClaimPrintSwitchedOffIsKeptForTheNextStart ()
	{
		using (App app = Playing (120)) {
			app.Do ("click " + G + "Info");
			Assert.Equal ("on", App.State (H + "ClaimPrint"));
			// The switched-off state is kept in the prefs file, which App.Restart leaves in place,
			// so it is read back before any login.
			app.Do ("click " + H + "ClaimPrint");
			app.Do ("click " + P + "Close");
			Assert.False (App.Shown (P + "Close"));

			app.Restart ();
			app.WaitFor ("Canvas/Front/Login/LoginButton [Button]");
			Assert.False (UIManager.Instance.claimPrint);
			// Only claim print was switched off; cancel print keeps its on state.
			Assert.True (UIManager.Instance.cancelPrint);
		}
	}

	// More than 200 tickets from a raw client, one per round, moved to yesterday; the history
	// pages through the calendars' day.
	[Fact]
	public void HistoryPagesForwardAndBackThroughHundreds ()
	{
		// Very short rounds let the raw client's many bets be saved quickly.
		using (App app = new App (new ServerSettings { RoundSeconds = 0.1 })) {
			MakeTickets (205);
			// The server's private ticket list is reached by reflection, and each ticket's Time is
			// moved one day back, so today's history is empty and yesterday holds every ticket.
			foreach (object t in (IEnumerable)typeof (Server).GetField ("tickets", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (app.Server)) {
				FieldInfo time = t.GetType ().GetField ("Time");
				time.SetValue (t, ((DateTime)time.GetValue (t)).AddDays (-1));
			}
			app.Login ();
			app.EnterGame ("TC1");
			OpenHistory (app);
			Assert.Empty (TicketRows ());
			// Both ends of the range move to yesterday before View reloads.
			foreach (string day in new[] { "From", "To" }) {
				app.Do ("click " + H + day + "/Open");
				app.Do ("click " + H + day + "/Popup/PreviousDay");
			}
			app.Do ("click " + H + "View");
			// Pages hold 100 rows, so at least 205 tickets make pages of 100, 100 and the rest.
			app.WaitFor (() => TicketRows ().Length == 100 && App.State (H + "View") == "interactable", 5, "yesterday's first page");
			string[] page1 = TicketRows ();
			Assert.Equal (100, page1.Length);
			Assert.Equal ("not interactable", App.State (H + "Pages/Previous"));
			Assert.Equal ("interactable", App.State (H + "Pages/Next"));

			string[] page2 = NextPage (app, "Next", "2");
			Assert.Equal (100, page2.Length);
			Assert.Empty (page2.Intersect (page1));
			// Every id on page 2 is below every id on page 1, so the newest tickets come first.
			Assert.True (page2.Max (int.Parse) < page1.Min (int.Parse));
			Assert.Equal ("interactable", App.State (H + "Pages/Previous"));
			Assert.Equal ("interactable", App.State (H + "Pages/Next"));

			string[] page3 = NextPage (app, "Next", "3");
			// At least 205 tickets are saved, but bets sent before the loop saw the count can
			// still be saved too, which is why the last page may hold 5 to 10 rows.
			Assert.InRange (page3.Length, 5, 10);
			Assert.Empty (page3.Intersect (page2));
			Assert.Equal ("interactable", App.State (H + "Pages/Previous"));
			Assert.Equal ("not interactable", App.State (H + "Pages/Next"));

			// Going back must reload the same pages in the same order.
			Assert.Equal (page2, NextPage (app, "Previous", "2"));
			Assert.Equal (page1, NextPage (app, "Previous", "1"));
		}
	}

	static string[] NextPage (App app, string button, string number)
	{
		app.Do ("click " + H + "Pages/" + button);
		// Waits for the page number and for the blocker to go, then lets the program run 0.1 s
		// more before the rows are read.
		app.WaitFor (() => App.Text (H + "Pages/pageNumberTxt") == number && !App.Shown (H + "Pages/blocker"), 5, "page " + number);
		app.Do ("wait 0.1");
		return TicketRows ();
	}

	static void MakeTickets (int count)
	{
		// A raw client that logs in as demo on connection, joins TC1 once logged in, and counts
		// each "bet_saved" answer.
		SmartFox sfs = new SmartFox ();
		int saved = 0;
		bool joined = false;
		sfs.AddEventListener (SFSEvent.CONNECTION, e => sfs.Send (new LoginRequest ("demo", "demo", "Printer")));
		sfs.AddEventListener (SFSEvent.LOGIN, e => sfs.Send (new JoinRoomRequest ("TC1")));
		sfs.AddEventListener (SFSEvent.ROOM_JOIN, e => joined = true);
		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, e => saved += (string)e.Params ["cmd"] == "bet_saved" ? 1 : 0);
		sfs.Connect ("127.0.0.1", Server.GamePort);
		DateTime end = DateTime.Now.AddSeconds (120);
		try {
			// Until enough tickets are saved or 120 s pass, events are processed and, once the
			// room is joined, a bet of 1 chip on seat 7 is sent about every 20 ms.
			while (saved < count && DateTime.Now < end) {
				sfs.ProcessEvents ();
				if (joined) {
					SFSObject bet = new SFSObject ();
					bet.PutUtfString ("seat", "7");
					bet.PutInt ("chips", 1);
					bet.PutUtfString ("group", "");
					sfs.Send (new ExtensionRequest ("PRINTER_BET", bet));
				}
				Thread.Sleep (20);
			}
		} finally {
			// The client disconnects even if the loop throws.
			sfs.Disconnect ();
		}
		// When time ran out, the failure message reports how many tickets were made.
		Assert.True (saved >= count, "only " + saved + " tickets made");
	}
}
