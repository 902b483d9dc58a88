/*
 * Base component for every game's bets, countdown and tickets. Server responses arrive through the
 * Update…Response methods, which update the dictionaries and labels. A bet is two-phase: SendBet
 * records the seat and chip as pending, and UpdateBetResponse adds them to seatBetDict only when
 * the server accepts. Init must run before any bet or response, because it creates the
 * dictionaries. Update counts the betting timer down locally, and each server countdown overwrites
 * it. After a result, the round's bets are copied to the previous-bet dictionaries and then
 * cleared.
 */
using System;
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace GameUtil
{
	// What every game shares: chip, bets, in-play, timer, status, result, spin history and tickets.
	// UIManager drives the current game through it; each game class adds only its own members.
	public abstract class GameCentre : MonoBehaviour
	{
		public int curChip { get; set; }

		public Dictionary<string, int> seatBetDict { get; set; }

		public Dictionary<string, int> groupBetDict { get; set; }

		public Dictionary<string, int> previousBet { get; set; }

		public Dictionary<string, int> previousGroupBet { get; set; }

		public int inPlay { get; set; }

		public int tripleBetTabIndex { get; set; }

		public int gameTime { get; set; }

		public bool powerSpinMode { get; set; }

		public int powerSpinValue { get; set; }

		public GameObject wheel;
		public GameObject highlight;
		public GameObject infoPanel;
		public GameObject[] selectedChip;
		/// <summary>
		/// The order of chipValues is the index SelectChip and the chip buttons use; Init selects
		/// index 0, the 1 chip.
		/// </summary>
		public int[] chipValues = { 1, 5, 10, 50, 100, 500 };
		public Toggle autoClaimToggle;
		public Sprite normalSprite;
		public Sprite betSprite;
		public GameObject winLabel;
		public GameObject infoAnimation;
		public Button clearBtn;
		public Button doubleBtn;
		public InputField ticketInput;

		public Text roomIdTxt;
		public Text timerTxt;
		public Text statusTxt;
		public Text inPlayTxt;
		public Text resultTxt;
		public Text winTxt;
		public Text spinHistoryTxt;
		public Text rulesTxt;

		/// <summary>
		/// Only OpenBetting and StopGame set bettingOpen; the double button is re-enabled from it
		/// after each accepted bet.
		/// </summary>
		bool bettingOpen;
		int singleBetLimit, doubleBetLimit, tripleBetLimit;
		float tick;
		/// <summary>
		/// Only the latest bet sent is pending. A second bet sent before the first reply overwrites
		/// both values.
		/// </summary>
		string pendingSeat;
		int pendingChip;

		public void Init (string rName)
		{
			seatBetDict = new Dictionary<string, int> ();
			groupBetDict = new Dictionary<string, int> ();
			previousBet = new Dictionary<string, int> ();
			previousGroupBet = new Dictionary<string, int> ();
			// SelectChip indexes selectedChip, so that array must be assigned before Init runs.
			SelectChip (0);
			UpdateStatusMsg (string.Empty);
		}

		public void SelectChip (int index)
		{
			// An index outside chipValues throws before any marker changes.
			curChip = chipValues [index];
			for (int i = 0; i < selectedChip.Length; i++) {
				selectedChip [i].SetActive (i == index);
			}
		}

		void Update ()
		{
			// The countdown stops at zero and resumes only when a response sets gameTime again.
			if (gameTime <= 0) {
				return;
			}
			tick += Time.deltaTime;
			if (tick >= 1f) {
				// Subtracting 1 rather than zeroing keeps the remainder: a 1.3 s frame leaves 0.3
				// s toward the next tick. A 2.5 s frame still moves the timer only one second.
				tick -= 1f;
				UpdateGameTimer (1);
			}
		}

		// Moves the betting countdown on by the given seconds.
		public void UpdateGameTimer (int seconds)
		{
			// Clamped at zero: a gameTime of 3 minus 5 seconds shows 0, not -2.
			gameTime = Mathf.Max (0, gameTime - seconds);
			timerTxt.text = gameTime.ToString ();
		}

		// The server's countdown: the next ping's lag corrects it (GameController.OnPingPong).
		public void UpdateCurrentTimeResponse (int sec)
		{
			// Tells GameController that this new countdown has not yet had the next ping's lag
			// applied.
			GameController.Instance.lagProcessed = false;
			gameTime = sec;
			timerTxt.text = sec.ToString ();
		}

		public void UpdateInitResponse (int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string drawT, bool autoC)
		{
			this.singleBetLimit = singleBetLimit;
			this.doubleBetLimit = doubleBetLimit;
			this.tripleBetLimit = tripleBetLimit;
			this.powerSpinMode = powerSpinMode;
			this.powerSpinValue = powerSpinValue;
			rulesTxt.text = rules;
			UpdateRoomID (roomID);
			UpdatePlayForChips (inplay);
			UpdateCurrentTimeResponse (gameTime);
			UpdateSpinHistory (spinHistory);
			autoClaimToggle.SetIsOnWithoutNotify (autoC);
			// OpenBetting runs last and reads seatBetDict. Its status message replaces the empty
			// one Init set.
			OpenBetting (gameStarted);
		}

		void OpenBetting (bool open)
		{
			bettingOpen = open;
			UIManager.Instance.EnablePlayButton (ButtonType.CLEAR, open);
			// The double button turns on only while betting is open and at least one seat holds a
			// bet.
			UIManager.Instance.SwitchDouble (open && seatBetDict.Count > 0);
			UpdateStatusMsg (open ? "Place your bets" : "Betting closed");
		}

		void UpdateSpinHistory (List<SpinHistory> spinHistory)
		{
			List<string> results = new List<string> ();
			foreach (SpinHistory s in spinHistory) {
				results.Add (s.luckyNo);
			}
			// Lucky numbers are joined with spaces in list order; an empty history gives an empty
			// label.
			spinHistoryTxt.text = string.Join (" ", results);
		}

		void ShowBalance (int bal, int betInplay)
		{
			UIManager.Instance.UpdateBalance (bal);
			UpdatePlayForChips (betInplay);
		}

		public void UpdatePlayForChips (int chips)
		{
			inPlay = chips;
			inPlayTxt.text = chips.ToString ();
		}

		public void UpdateRoomID (string roomID)
		{
			roomIdTxt.text = roomID;
		}

		public void UpdateStatusMsg (string msg)
		{
			statusTxt.text = msg;
		}

		public GameObject GetSeatBySeatNo (string seatNo)
		{
			// GameObject.Find searches active objects by name, so a seat is found only if its name
			// is unique and its board is active; otherwise null is returned.
			return GameObject.Find (seatNo);
		}

		void ShowSeat (string seat, int chips)
		{
			GameObject seatObj = GetSeatBySeatNo (seat);
			if (seatObj != null && seatObj.GetComponent<TC1.UISetup> () != null) {
				// Objects that are not seats, or names with no match, are skipped silently.
				seatObj.GetComponent<TC1.UISetup> ().SetBet (chips);
			}
		}

		void ClearBets ()
		{
			// Each seat's display is reset to 0 before the dictionaries empty; the loop only reads
			// Keys, so the enumeration stays valid.
			foreach (string seat in seatBetDict.Keys) {
				ShowSeat (seat, 0);
			}
			seatBetDict.Clear ();
			groupBetDict.Clear ();
		}

		public void SendBetRequest (string seat, Action<Exception> onError)
		{
			int current;
			seatBetDict.TryGetValue (seat, out current);
			// The limit follows seat length: "7" uses the single limit, "07" the double, "007" and
			// longer seats the triple. A limit of 0 or less skips the check. With a double limit
			// of 100, 95 already on "07" and a chip of 10, 105 exceeds 100, the exception goes to
			// onError and nothing is sent.
			int limit = seat.Length == 1 ? singleBetLimit : seat.Length == 2 ? doubleBetLimit : tripleBetLimit;
			if (limit > 0 && current + curChip > limit) {
				onError (new MaxLimitReachedException ());
				return;
			}
			SendBet (string.Empty, seat);
		}

		// A random seat of the section's length (1: single, 2: double, 3: triple) with the given chip.
		public void RandBet (int section, int chip, Button button)
		{
			curChip = chip;
			// Random.Range excludes the upper bound: section 2 draws 0 to 99, and "D2" formats 7
			// as "07", matching the double-seat names.
			string seat = UnityEngine.Random.Range (0, (int)Math.Pow (10, section)).ToString ("D" + section);
			SendBetRequest (seat, e => UpdateStatusMsg (e.Message));
		}

		// Shows the current bets of the seats of one length again.
		void InitContainer (int length)
		{
			// Only redraws seats whose name has the given length; seatBetDict is not changed.
			foreach (KeyValuePair<string, int> bet in seatBetDict) {
				if (bet.Key.Length == length) {
					ShowSeat (bet.Key, bet.Value);
				}
			}
		}

		public void InitSingleBetContainer ()
		{
			InitContainer (1);
		}

		public void InitDoubleBetContainer ()
		{
			InitContainer (2);
		}

		public void InitTripleBetContainer ()
		{
			InitContainer (3);
		}

		public void InitSlotInfo ()
		{
			InitSingleBetContainer ();
			InitDoubleBetContainer ();
			InitTripleBetContainer ();
		}

		public void UpdateTotalBalanceGroup ()
		{
			int total = 0;
			// Sums the chips in seatBetDict alone; groupBetDict is not counted.
			foreach (int chips in seatBetDict.Values) {
				total += chips;
			}
			UpdatePlayForChips (total);
		}

		public void EnableInfoAnimation (bool enable)
		{
			infoAnimation.SetActive (enable);
		}

		public void SendGroupBetRequest (string group, string seat, Action<Exception> onError)
		{
			SendBet (group, seat);
		}

		public void SendBetArrayRequest (int chip, bool row, int tab, string seat, Action<Exception> onError)
		{
			SendBetRequest (seat, onError);
		}

		void SendBet (string group, string seat)
		{
			// The seat and chip are saved before sending, so a later chip change cannot alter what
			// UpdateBetResponse records.
			pendingSeat = seat;
			pendingChip = curChip;
			SFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "bet");
			data.PutUtfString ("seat", seat);
			data.PutInt ("chips", curChip);
			// Plain seat bets send an empty group string.
			data.PutUtfString ("group", group);
			SFSConnect.Instance.SendExtensionRequest ("PRINTER_BET", data);
		}

		public void SendClearSingleBetRequest (int lastBet, string seat, bool all)
		{
			SendClearRequest ();
		}

		public void SendUndoGroupBetRequest (ISFSArray bets)
		{
			SendClearRequest ();
		}

		void SendClearRequest ()
		{
			SFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "clear");
			SFSConnect.Instance.SendExtensionRequest ("PRINTER_CLEAR", data);
		}

		public void OnClearLeftRandom ()
		{
			SendClearRequest ();
		}

		public void OnClearRightRandom ()
		{
			SendClearRequest ();
		}

		public void OnDoublePressed ()
		{
			SFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "double");
			SFSConnect.Instance.SendExtensionRequest ("PRINTER_DOUBLE", data);
		}

		public void OnClaimPressed ()
		{
			UIManager.Instance.ClaimTicket (ticketInput.text);
		}

		public void OnCancelPressed ()
		{
			UIManager.Instance.DeleteTicket (ticketInput.text);
		}

		public void SwitchDoubleBtn (bool enable)
		{
			doubleBtn.interactable = enable;
		}

		public void EnablePlayButton (ButtonType buttonType, bool enable)
		{
			switch (buttonType) {
			case ButtonType.CLEAR:
				clearBtn.interactable = enable;
				break;
			case ButtonType.DOUBLE:
				doubleBtn.interactable = enable;
				break;
			}
		}

		public void EnableWinLabel (bool enable)
		{
			winLabel.SetActive (enable);
		}

		public void UpdateBetResponse (int bal, int betInplay)
		{
			int current;
			// TryGetValue leaves 0 for a new seat: a first accepted 5 on "07" stores 5, and a
			// second stores 10.
			seatBetDict.TryGetValue (pendingSeat, out current);
			seatBetDict [pendingSeat] = current + pendingChip;
			ShowSeat (pendingSeat, current + pendingChip);
			ShowBalance (bal, betInplay);
			// After a bet the double button follows bettingOpen, even though OpenBetting also
			// required existing bets.
			UIManager.Instance.SwitchDouble (bettingOpen);
		}

		public void UpdateBetErrorResponse ()
		{
			UpdateStatusMsg ("Bet not accepted");
		}

		public void UpdateBettingResponse (ISFSObject dt, int bal, int betInplay)
		{
			ShowBalance (bal, betInplay);
		}

		public void UpdateDoubleResponse (int bal, int betInplay, ISFSArray seats)
		{
			foreach (SFSObject seat in seats) {
				// Server values replace the local ones seat by seat instead of adding to them.
				seatBetDict [seat.GetText ("seat")] = seat.GetInt ("chips");
				ShowSeat (seat.GetText ("seat"), seat.GetInt ("chips"));
			}
			ShowBalance (bal, betInplay);
		}

		public void UpdateClearResponse (int bal, int betInplay)
		{
			// Local bets are wiped only once the server confirms the clear.
			ClearBets ();
			ShowBalance (bal, betInplay);
			UIManager.Instance.SwitchDouble (false);
		}

		public void UpdateStopBettingResponse ()
		{
			OpenBetting (false);
			GameController.Instance.wheelSpinSound.Play ();
		}

		public void UpdateBetSavedResponse (GameHistory ticket, int balance, string ticketID, string nextSpin)
		{
			GameController.Instance.gameHistory.Add (ticket);
			UpdateStatusMsg ("Ticket " + ticketID + " saved");
			if (UIManager.Instance.Print) {
				UIManager.Instance.printJob.CreateData (ticket, PrinterComponents.PrintType.TICKET, 0);
			}
		}

		public void UpdateBetNotSavedResponse (int bal)
		{
			ClearBets ();
			ShowBalance (bal, 0);
			UpdateStatusMsg ("Ticket not saved");
		}

		public void UpdateLuckyResponse (string luckyNumber, bool hasWin, int bet, int winAmount, TotalWinAmount win, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
		{
			GameController.Instance.wheelSpinSound.Stop ();
			powerSpinMode = powerSpinM;
			powerSpinValue = powerSpinV;
			resultTxt.text = luckyNumber;
			highlight.SetActive (true);
			UpdateSpinHistory (spinHistory);
			EnableWinLabel (hasWin);
			winTxt.text = hasWin ? winAmount.ToString () : string.Empty;
			if (hasWin) {
				// i + 1 is the section passed to PlayWinPS: 1 single, 2 double, 3 triple. Every
				// section with a positive win plays its effect.
				int[] sections = { win.singleWin, win.doubleWin, win.tripleWin };
				for (int i = 0; i < sections.Length; i++) {
					if (sections [i] > 0) {
						UIManager.Instance.PlayWinPS (winLabel.transform, i + 1);
					}
				}
			}
			UIManager.Instance.UpdateBalance (bal);
			GameHistory ticket = FindTicket (GameController.Instance.ticketID);
			// The ticket is updated only once: a ticket whose luckyNo is already set, or null,
			// keeps its values.
			if (ticket != null && ticket.luckyNo == string.Empty) {
				ticket.luckyNo = luckyNumber;
				ticket.winChips = winAmount;
			}
			// The copies are made before ClearBets, so the finished round's bets survive the
			// clear.
			previousBet = new Dictionary<string, int> (seatBetDict);
			previousGroupBet = new Dictionary<string, int> (groupBetDict);
			ClearBets ();
			UpdatePlayForChips (0);
			UpdateStatusMsg (hasWin ? "You won " + winAmount : "Result " + luckyNumber);
		}

		public void UpdateResetResponse (ResetData data)
		{
			highlight.SetActive (false);
			EnableWinLabel (false);
			UpdateRoomID (data.spinNo);
			UpdateCurrentTimeResponse (data.sec);
			OpenBetting (true);
		}

		public void UpdateRoundTwoResponse (int sec, Dictionary<string, int> seatBet)
		{
			UpdateCurrentTimeResponse (sec);
			// The server's dictionary replaces the local one by reference; later changes to the
			// passed dictionary show here.
			seatBetDict = seatBet;
		}

		public void UpdateBonusResponse (bool powerMode, int powerValue)
		{
			powerSpinMode = powerMode;
			powerSpinValue = powerValue;
		}

		public void UpdateStopResponse ()
		{
			gameTime = 0;
			UpdateStatusMsg ("Game stopped");
		}

		public void StopGame ()
		{
			gameTime = 0;
			bettingOpen = false;
			// Stops only coroutines started on this component.
			StopAllCoroutines ();
		}

		public void ClearGame ()
		{
			ClearBets ();
			UpdatePlayForChips (0);
		}

		GameHistory FindTicket (string ticketID)
		{
			foreach (GameHistory g in GameController.Instance.gameHistory) {
				// Ticket IDs are compared as decimal strings, so "0042" does not match ticket 42.
				if (g.ticketId.ToString () == ticketID) {
					return g;
				}
			}
			return null;
		}

		public void UpdateClaimTicketResponse (string ticketID, int bal)
		{
			// "0" and "1" are treated as a rejected claim: only the status changes, and balance
			// and tickets stay as they were.
			if (ticketID == "0" || ticketID == "1") {
				UpdateStatusMsg (Constants.INVALID_CLAIM);
				return;
			}
			UIManager.Instance.UpdateBalance (bal);
			UpdateStatusMsg ("Ticket " + ticketID + " claimed");
			GameHistory ticket = FindTicket (ticketID);
			if (ticket != null) {
				ticket.claimed = true;
				if (UIManager.Instance.claimPrint) {
					UIManager.Instance.printJob.CreateData (ticket, PrinterComponents.PrintType.CLAIM, 0);
				}
			}
		}

		public void UpdateAutoClaimResponse (bool autoC)
		{
			autoClaimToggle.SetIsOnWithoutNotify (autoC);
			autoClaimToggle.interactable = true;
		}

		public void UpdateClaimTodayTicketResponse (int bal)
		{
			UIManager.Instance.UpdateBalance (bal);
			GameController gameController = GameController.Instance;
			// Printing runs before the loop below marks the tickets as claimed.
			if (UIManager.Instance.claimPrint) {
				gameController.PrintAllTickets (PrinterComponents.PrintType.CLAIM);
			}
			// Every ID in allClaimTickets is looked up in the local history and marked claimed.
			foreach (int id in gameController.allClaimTickets) {
				FindTicket (id.ToString ()).claimed = true;
			}
			UpdateStatusMsg (gameController.allClaimTickets.Count + " tickets claimed");
		}

		public void UpdateDeleteResponse (string ticketID, int bal)
		{
			// "0" is treated as a failed cancel, and balance and tickets stay as they were.
			if (ticketID == "0") {
				UpdateStatusMsg (Constants.TICKET_CANCEL_FAILED);
				return;
			}
			UIManager.Instance.UpdateBalance (bal);
			UpdateStatusMsg ("Ticket " + ticketID + " cancelled");
			GameHistory ticket = FindTicket (ticketID);
			if (ticket != null) {
				// The ticket is marked cancelled locally. It is printed only when cancel printing
				// is on.
				ticket.cancelled = true;
				if (UIManager.Instance.cancelPrint) {
					UIManager.Instance.printJob.CreateData (ticket, PrinterComponents.PrintType.CANCEL, 0);
				}
			}
		}

		public void UpdateAdjustPointResponse (int points)
		{
			UpdateStatusMsg ("Points adjusted: " + points);
		}

		public void UpdateTransferPointResponse (int points)
		{
			UpdateStatusMsg ("Points transferred: " + points);
		}

		public void UpdateCheckNetworkResponse (string cmd, SFSObject obj)
		{
		}

		public void UpdateNotClaimedResponse (string cmd, SFSObject obj)
		{
			UpdateStatusMsg (Constants.INVALID_CLAIM);
		}
	}
}
