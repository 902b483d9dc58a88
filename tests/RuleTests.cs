// The rules the jobs rest on, run on the live objects of one TC1 game: GameController's answers
// ("bet_saved", "claim_ticket"), InfoPanel's history rules and its private text helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests GameController's answer handling, and InfoPanel's history rules and text helpers, by
/// calling them directly on the live objects of one entered TC1 game. InGame is an xUnit class
/// fixture: a single App logs in and enters TC1 with a 600 s round, and every RuleTests test shares
/// it, so each test replaces the state it reads, such as gameHistory, the balance or the game type.
/// Server answers are fed into GameController's private OnExtensionResponse through App.Call, and
/// InfoPanel's private helpers are reached the same way. Tests that change the game type set it
/// back to TC1, and the constructor also resets it before each test.
/// </summary>
public sealed class InGame : IDisposable
{
	public readonly App App;

	public InGame ()
	{
		// A 600 s round keeps the game in one round while the class runs.
		App = new App (new GameServer.ServerSettings { RoundSeconds = 600 });
		try {
			App.Login ();
			App.EnterGame ("TC1");
			// Opens and closes the info panel once before any test reaches InfoPanel.instance.
			App.Do ("click Canvas/TC1/Info");
			App.Do ("click Canvas/TC1/InfoPanel/Close");
		} catch {
			App.Dispose ();
			throw;
		}
	}

	public void Dispose () { App.Dispose (); }
}

public class RuleTests : IClassFixture<InGame>
{
	readonly App app;

	public RuleTests (InGame game)
	{
		app = game.App;
		// xUnit makes a new RuleTests for each test, so this resets any game type an earlier test
		// left behind.
		UIManager.Instance.gameType = GameType.TC1;
	}

	static void Answer (string cmd, ISFSObject data)
	{
		// App.Call rethrows the invocation's inner exception, so a failure in the handler surfaces
		// as itself.
		App.Call (GameController.Instance, "OnExtensionResponse", cmd, data);
	}

	// The ticket GameController makes of a "bet_saved" answer while the given game type is set.
	static GameHistory Saved (GameType type, int gameId, params string[] seats)
	{
		// Builds a "bet_saved" answer in which each seat carries 2.9 chips and a group id of "G"
		// plus the seat.
		SFSArray list = new SFSArray ();
		foreach (string seat in seats) {
			SFSObject s = new SFSObject ();
			s.PutText ("seat", seat);
			s.PutFloat ("chips", 2.9f);
			s.PutText ("groupId", "G" + seat);
			list.AddSFSObject (s);
		}
		SFSObject bet = new SFSObject ();
		bet.PutInt ("game_id", gameId);
		bet.PutLong ("ticket_id", 4242);
		bet.PutText ("next_spin", "Sun Dec 13 10:36:17 CEST 2026");
		bet.PutText ("ticket_time", "Sun Dec 13 10:35:17 CEST 2026");
		bet.PutSFSArray ("seats", list);
		SFSObject saved = new SFSObject ();
		saved.PutSFSObject ("bet_data", bet);
		saved.PutLong ("ticket_id", 4242);
		saved.PutText ("next_spin", "Sun Dec 13 10:36:17 CEST 2026");
		// Clearing the history first lets Single() pick out the one ticket this answer adds.
		GameController.Instance.gameHistory.Clear ();
		UIManager.Instance.gameType = type;
		try {
			Answer ("bet_saved", saved);
		} finally {
			UIManager.Instance.gameType = GameType.TC1;
		}
		return GameController.Instance.gameHistory.Single ();
	}

	[Theory]
	[InlineData (GameType.TC1, 123456, "123TC456")]
	[InlineData (GameType.TC1, 12345, "12TC345")]
	[InlineData (GameType.ABC1, 123456, "123456")]
	public void BetSavedTagsTheGameIdByGameType (GameType type, int gameId, string shown)
	{
		// Under TC1 the id's last three digits follow "TC": 123456 gives 123TC456 and 12345 gives
		// 12TC345; under ABC1 the number is kept as it is.
		Assert.Equal (shown, Saved (type, gameId, "7").gameId);
	}

	[Fact]
	public void BetSavedSortsSeatsByLengthOrKeepsGroups ()
	{
		// Under TC1, seats are sorted by length into the single, double and triple lists, and the
		// four-digit seat goes into none of them.
		GameHistory digits = Saved (GameType.TC1, 100001, "7", "55", "123", "4444");
		Assert.Equal (new[] { "7" }, digits.BetS.Select (b => b.seatNo));
		Assert.Equal (new[] { "55" }, digits.BetD.Select (b => b.seatNo));
		Assert.Equal (new[] { "123" }, digits.BetT.Select (b => b.seatNo));
		Assert.Empty (digits.GroupBs);
		// 2.9 chips become 2, and played chips count all four seats: 4 × 2 = 8.
		Assert.Equal (2, digits.BetS [0].chips);
		Assert.Equal (8, digits.playedChips);
		Assert.Equal (4242, digits.ticketId);

		// Under RT1 each seat is kept with its group id as a group bet, and no digit list is
		// filled.
		GameHistory groups = Saved (GameType.RT1, 100001, "7", "1,2,3");
		Assert.Empty (groups.BetS.Concat (groups.BetD).Concat (groups.BetT));
		Assert.Equal (new[] { "G7:7", "G1,2,3:1,2,3" }, groups.GroupBs.Select (b => b.groupID + ":" + b.seatNo));
	}

	[Theory]
	[InlineData (0, false)]
	[InlineData (1, false)]
	[InlineData (1234, true)]
	public void ClaimTicketIdsZeroAndOneLeaveTheBalance (long ticketId, bool moves)
	{
		// Each case starts from a balance of 500, so an unchanged balance can be told apart from
		// 777.
		UIManager.Instance.UpdateBalance (500);
		SFSObject claim = new SFSObject ();
		claim.PutLong ("ticket_id", ticketId);
		claim.PutLong ("balance", 777);
		// Ids 0 and 1 leave the balance at 500 and show INVALID_CLAIM, while 1234 takes the
		// answer's balance of 777.
		Answer ("claim_ticket", claim);
		Assert.Equal (moves ? "777" : "500", UIManager.Instance.header.balanceTxt.text);
		Assert.Equal (moves ? "Ticket 1234 claimed" : Constants.INVALID_CLAIM, UIManager.Instance.game.GetComponent<TC1.Game> ().statusTxt.text);
	}

	static GameHistory Ticket (int id, int played, int won, string result, bool claimed = false, bool cancelled = false, string gameId = "5")
	{
		// A ticket with one bet on seat 7, a commission of half the amount played, and gameId "5"
		// unless another is given.
		return new GameHistory (gameId, played, won, claimed, id, new List<Bets> { new Bets ("7", played, won) }, new List<Bets> (), new List<Bets> (),
			result, 1, "draw", "time", cancelled, played * 0.5, new List<GroupBets> (), true);
	}

	[Fact]
	public void AHistoryRowsButtonsFollowItsResultWinAndClaim ()
	{
		// Ticket 1 has no result yet, ticket 2 won and is unclaimed, ticket 3 won and is claimed,
		// and ticket 4 lost.
		GameController.Instance.gameHistory = new List<GameHistory> {
			Ticket (1, 10, 0, ""), Ticket (2, 10, 90, "7"), Ticket (3, 10, 90, "7", claimed: true), Ticket (4, 10, 0, "8"),
		};
		InfoPanel info = InfoPanel.instance;
		// Expected outcome: only ticket 1 can be cancelled, only ticket 2 can be claimed, and
		// neither button works for tickets 3 and 4.
		foreach (var (id, claim, cancel) in new[] { ("1", false, true), ("2", true, false), ("3", false, false), ("4", false, false) }) {
			// Claim starts opposite to its expected state, so the claim check passes only if
			// GHClicked sets the button.
			info.claimButtonGH.interactable = info.cancelButtonGH.interactable = !claim;
			info.GHClicked (id);
			Assert.True (claim == info.claimButtonGH.interactable, "claim of " + id);
			Assert.True (cancel == info.cancelButtonGH.interactable, "cancel of " + id);
		}
	}

	// Details of no ticket or of one not listed show nothing; an earlier round's ticket is not sent to be cancelled.
	[Fact]
	public void DetailsAndCancelTakeOnlyAListedTicketOfThisRound ()
	{
		GameController.Instance.gameHistory = new List<GameHistory> { Ticket (1, 10, 0, "") };
		InfoPanel info = InfoPanel.instance;
		// An empty id and an id not in the list must both pass through GHClicked and
		// DetailsPressed without throwing.
		foreach (string none in new[] { "", "2" }) {
			info.GHClicked (none);
			info.DetailsPressed ();
		}

		string answers = "";
		// Records the cmd of every extension answer while the cancel runs.
		SFSConnect.ExtensionResponse seen = (cmd, dt) => answers += cmd + " ";
		SFSConnect.Instance.onExtensionResponse += seen;
		try {
			info.GHClicked ("1");
			// Ticket 1 carries gameId "5" rather than the current round's id, so the cancel fails
			// on the spot and no answer containing "delete" arrives during the 1 s wait.
			info.DeleteTicket ();
			app.Do ("wait 1");
		} finally {
			SFSConnect.Instance.onExtensionResponse -= seen;
		}
		Assert.Equal (Constants.TICKET_CANCEL_FAILED, UIManager.Instance.game.GetComponent<TC1.Game> ().statusTxt.text);
		Assert.DoesNotContain ("delete", answers);
	}

	[Fact]
	public void AFailedHistoryOrResultsRequestEndsItsLoading ()
	{
		InfoPanel info = InfoPanel.instance;
		app.Do ("click Canvas/TC1/Info");
		// Waits for the panel's own history load to finish before setting up the failing loads.
		app.WaitFor (() => !info.gameHistoryLoadingPanel.activeSelf, 5, "the history");
		info.gameHistoryLoadingPanel.SetActive (true);
		info.resultLoadingPanel.SetActive (true);
		info.historyViewBtn.interactable = info.resultViewBtn.interactable = false;
		// Both loaders run against the history port's /none path; each must hide its loading panel
		// and turn its View button back on.
		info.StartCoroutine ((IEnumerator)App.Call (info, "loadData", new WWW ("http://127.0.0.1:" + GameServer.Server.HistoryPort + "/none")));
		info.StartCoroutine ((IEnumerator)App.Call (info, "loadResult", new WWW ("http://127.0.0.1:" + GameServer.Server.HistoryPort + "/none")));
		app.WaitFor (() => !info.gameHistoryLoadingPanel.activeSelf && !info.resultLoadingPanel.activeSelf, 5, "the loadings' end");
		Assert.True (info.historyViewBtn.interactable && info.resultViewBtn.interactable);
		app.Do ("click Canvas/TC1/InfoPanel/Close");
	}

	[Fact]
	public void HistoryTotalsLeaveOutCancelledAndCurrentTickets ()
	{
		InfoPanel info = InfoPanel.instance;
		info.showAllHistory = true;
		GameController.Instance.gameHistory = new List<GameHistory> {
			Ticket (1, 100, 0, "123"), Ticket (2, 50, 90, "777"), Ticket (3, 70, 0, "", cancelled: true),
			Ticket (4, 30, 0, "", gameId: GameController.Instance.spinID),
		};
		// Totals count only tickets 1 and 2: played 100 + 50 = 150, won 90, end points 150 - 90 =
		// 60, commission 150 × 0.5 = 75. The cancelled ticket 3 and ticket 4 of the current round
		// are left out.
		App.Call (info, "PrepareGameHistory");
		Assert.Equal ("150", info.playTotalT.text);
		Assert.Equal ("90", info.wonTotalT.text);
		Assert.Equal ("60", info.endPTotalT.text);
		Assert.Equal ("75", info.commTotalTxt.text);
		// The cancelled ticket's own row shows end points of 0.
		Assert.Equal ("0", info.gameHistoryCont.transform.GetChild (0).GetChild (0).Find ("3").Find ("EndPTxt").GetComponent<UnityEngine.UI.Text> ().text);
		// Under GameS2W1 the end points total stays at 60.
		UIManager.Instance.gameType = GameType.GameS2W1;
		App.Call (info, "PrepareGameHistory");
		Assert.Equal ("60", info.endPTotalT.text);
		UIManager.Instance.gameType = GameType.TC1;

		Report report = info.reportTab.GetComponent<Report> ();
		// The report counts the three tickets that are not cancelled, with 100 + 50 + 30 = 180
		// played, and shows the cancelled 70 on its own line.
		report.OnReportPressed ();
		Assert.Equal ("3", report.ticketsTxt.text);
		Assert.Equal ("180", report.playedTxt.text);
		Assert.Equal ("70", report.cancelledTxt.text);
	}

	[Theory]
	[InlineData (GameType.GameJJ1, "21", "KS")]
	[InlineData (GameType.Game16C, "03", "AC")]
	[InlineData (GameType.TFC1, "42", "10D")]
	public void JokerCardTextsByGame (GameType type, string card, string text)
	{
		// The card text depends on the game type, so the same helper is checked under three games.
		UIManager.Instance.gameType = type;
		Assert.Equal (text, App.Call (InfoPanel.instance, "JJResultProcessTxt", card));
	}

	[Theory]
	[InlineData ("0112", "ANDAR SK")]
	[InlineData ("120", "BAHAR DA")]
	[InlineData ("137", "BAHAR C7")]
	public void AndarBaharCardTexts (string card, string text)
	{
		Assert.Equal (text, App.Call (InfoPanel.instance, "ABCResultProcessTxt", card));
	}

	[Theory]
	[InlineData ("R_GRP1", "37", "00")]
	[InlineData ("R_GRPR", "1,3,5", "RED")]
	[InlineData ("R_GRP1-18", "x", "1 - 18")]
	[InlineData ("R_SPLIT", "36,37", "36,00")]
	public void RouletteGroupNames (string group, string seats, string text)
	{
		// Each group key turns into its display name, and some names are built from the group's
		// seats.
		Assert.Equal (text, App.Call (InfoPanel.instance, "RouletteGroupsName", group, seats));
	}
}
