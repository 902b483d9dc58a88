/*
 * Handles the game's server traffic. Once AddListener has subscribed it, OnExtensionResponse
 * switches on each response's command name and reads that command's fields. It keeps the shared
 * balance, spin, ticket and next-spin values on this component and passes the results to
 * UIManager. OnPingPong is subscribed in Awake and watches lag while a game timer runs: it either
 * moves the timer on or tears the game down to the retry screen. The print methods walk
 * gameHistory and hand matching records to the print job with a running index.
 */
using System;
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable holder that ties one ticket and game to a dictionary of int amounts keyed by
/// string, plus the ticket's time text. The constructor stores the caller's dictionary reference in
/// place of the empty one made by the field initializer.
/// </summary>
[Serializable]
public class MultiBet
{
	public string ticketID;
	public string gameID;
	public Dictionary<string, int> multibetDict = new Dictionary<string, int> ();
	public string ticketTime;

	public MultiBet (string gId, string tickID, Dictionary<string, int> dict, string tickTime)
	{
		gameID = gId;
		ticketID = tickID;
		multibetDict = dict;
		ticketTime = tickTime;
	}
}

public class MaxLimitReachedException : Exception
{
}

namespace Aptitude
{
	public class GameController : MonoBehaviour
	{
		/// <summary>
		/// Cache behind Instance; stays null until the first Instance read finds the component in
		/// the scene.
		/// </summary>
		private static GameController gameController;

		/// <summary>
		/// Prize per section, filled from the init response's prize_chips. A section already
		/// present keeps its first prize, so a later init does not overwrite it.
		/// </summary>
		public Dictionary<int, int> betPriceMap = new Dictionary<int, int> ();
		public int balance{ get; set; }

		public string userName{ get; set; }

		GameManager gameMan;

		public AudioSource wheelSpinSound;

		public GameObject[] notResBtns;

		Dictionary<int,ISFSObject> spinHistoryDict = new Dictionary<int, ISFSObject>();

		/// <summary>
		/// Searches with FindObjectOfType only while the cache is null, so later reads skip the
		/// search. It yields null when no GameController is in the scene.
		/// </summary>
		public static GameController Instance {
			get {
				if (gameController == null) {
					gameController = FindObjectOfType (typeof(GameController)) as GameController;
				}
				return gameController;
			}
		}

		public List<GameHistory> gameHistory = new List<GameHistory> ();

		//store list of assigned all Games
		public List<string> assginedGames = new List<string>();

		public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet> ();

		public Text HandIDTxt;

		/// <summary>
		/// Taken from the init response's psa flag.
		/// </summary>
		public bool playerBonus;
		private bool wheelAnimToggle;
		/// <summary>
		/// Game id as text, set from game_id by the init and reset responses.
		/// </summary>
		public string spinID;
		[HideInInspector]
		public string nextSpin;
		[HideInInspector]
		public string nextSpinHis;
		[HideInInspector]
		public string ticketID;
		/// <summary>
		/// PrintTickets matches GameHistory.gameId against this. The reset case declares a local of
		/// the same name, so reset leaves this field unchanged.
		/// </summary>
		public string gameID;
		public List<int> allClaimTickets = new List<int> ();

		// used to show last game alert
		public GameObject alertBox;
		public Text alertMsgTxt;
		/// <summary>
		/// Once true, OnPingPong ignores every later ping; this class never sets it back to false.
		/// </summary>
		internal bool lagProcessed;
		/// <summary>
		/// Stamped by SendSpawnRequest when the spawn request goes out.
		/// </summary>
		internal DateTime requesTime;
		/// <summary>
		/// Stamped when the init response arrives.
		/// </summary>
		internal DateTime responceTime;

		private void Awake ()
		{
			// Ping handling is wired here for the component's whole life, while extension
			// responses wait for AddListener.
			SFSConnect.Instance.onPingPong += OnPingPong;
		}

		private void Start ()
		{
			// Looks up the object named Canvas by name each time the scene starts.
			gameMan = GameObject.Find ("Canvas").GetComponent<GameManager> ();
			wheelSpinSound.Stop ();
		}

		// prints tickets with claimed tick ids
		internal void PrintAllTickets (PrinterComponents.PrintType printType)
		{
			// The outer loop follows claim order, so each record's index is its ticket's position
			// in allClaimTickets. For example, claims [7, 3] print ticket 7 with index 0 and then
			// ticket 3 with index 1. A ticket id with several history entries prints each of them
			// with the same index.
			for (int i = 0; i < allClaimTickets.Count; i++) {
				foreach (GameHistory g in gameHistory) {
					if (g.ticketId == allClaimTickets [i]) {
						UIManager.Instance.printJob.CreateData (g, printType, i);
					}
				}
			}
		}

		internal void PrintTickets (PrinterComponents.PrintType printType)
		{
			// count rises only on matches, so the indices run 0, 1, 2 across the current game's
			// entries wherever they sit in gameHistory.
			int count = 0;
			foreach (GameHistory g in gameHistory) {
				if (g.gameId == gameID) {
					UIManager.Instance.printJob.CreateData (g, printType, count);
					count++;
				}
			}
		}

		int parseStrin (string data)
		{
			// TryParse sets the out value to 0 on null or non-numeric text, so such input returns
			// 0.
			int parseInt;
			int.TryParse (data, out parseInt);
			return parseInt;
		}

		public void AddListener ()
		{
			// Each call adds one more subscription, so two calls without RemoveListener deliver
			// every response twice.
			SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
		}

		public void RemoveListener ()
		{
			SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
		}

		public void OnPingPong (int lagValue)
		{
			//  Check if lobby is not active ie game timer has started
			if (UIManager.Instance.gameTime > 0 && !lagProcessed)
			{
				// lagValue is in milliseconds; for example, 6200 gives 6.2 s, which is above the 5
				// s limit and ends the game.
				float lagSec = lagValue / 1000f;
				if (lagSec > 5.0f)
				{
					Debug.Log ("Lag greater than 5 secs");
					// Unsubscribes before anything else so no later response updates a cleared
					// game. It then stops timers, coroutines and the connection's pending invokes,
					// and shows the lobby with the reconnect panel and alert.
					RemoveListener ();
					UIManager.Instance.ClearGame ();
					UIManager.Instance.StopGame ();
					StopAllCoroutines ();
					SFSConnect.Instance.CancelInvoke ();
					UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
					UIManager.Instance.EnableHeader (false);
					UIManager.Instance.RestLoginAndLobby (true, false);
					UIManager.Instance.frontPanel.SetActive (true);
					UIManager.Instance.retryConPanel.SetActive (true);
					UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().SetText ("Unable to connect server...");
					UIManager.Instance.alertDialog.GetComponent<AlertDialog> ().ButtonEnable (true);
					UIManager.Instance.alertDialog.SetActive (true);
				} else
				{
					// Below the threshold the timer is moved on by the lag rounded up, e.g. 1300
					// ms takes 2 s off the countdown.
					UIManager.Instance.UpdateGameTimer (Mathf.CeilToInt (lagSec));
				}
				// Set on both branches, so only the first ping during a running timer is acted on.
				lagProcessed = true;
			}
		}

		private void Update ()
		{
		}

		private void OnExtensionResponse (string cmd, ISFSObject dt)
		{
			// An exception in any case, such as a missing key, is logged below and the rest of
			// that response is dropped. Fields assigned before the throw keep their new values.
			try {
				Debug.Log ("OnExtensionResponse :cmd - " + cmd);
				switch (cmd) {
				case "current_time":
					int sec = dt.GetInt ("sec");
					UIManager.Instance.UpdateCurrentTimeResponse(sec);
					break;

				case "init":
					int userId = dt.GetInt ("id");
					// The username comes from the connection's user lookup by the id the server
					// sent.
					User user = SFSConnect.Instance.GetUserById (userId);
					userName = user.Name; // Get username.
					playerBonus = dt.GetBool ("psa");
					Debug.Log ("Player Bonus: " + playerBonus);
					balance = dt.GetInt ("balance");
					int inplay = dt.GetInt ("inPlay");
					sec = dt.GetInt ("sec");
					responceTime = DateTime.Now;
					string spinNO = (dt.GetInt ("spin_no")).ToString ();
					ISFSArray lucky_array = dt.GetSFSArray ("result");
					List<GameUtil.SpinHistory> spinHistoryList = new List<GameUtil.SpinHistory> ();
					foreach (SFSObject luckyRecord in lucky_array)
					{
						string timeStr = luckyRecord.GetText("time");
						GameUtil.SpinHistory sHistory = new GameUtil.SpinHistory (luckyRecord.GetText ("lucky_no"), luckyRecord.GetInt ("bonus"), timeStr);
						spinHistoryList.Add (sHistory);
					}
					string rules = dt.GetText ("rules");
					int singleBetLimit = dt.GetInt ("single_bet_limit");
					int doubleBetLimit = dt.GetInt ("double_bet_limit");
					int tripleBetLimit = dt.GetInt ("triple_bet_limit");
					bool powerSpinMode = dt.GetBool ("power_spin_mode");
					// Defaults to 1, and power_spin_value is read only when power spin mode is on.
					int powerSpinValue = 1;
					if (powerSpinMode) {
						powerSpinValue = dt.GetInt ("power_spin_value");
					}
					Debug.Log ("powerSpinMode: " + powerSpinMode);
					Debug.Log ("powerSpinValue: " + powerSpinValue);
					ISFSArray prizes = dt.GetSFSArray ("prize_chips");

					// A missing or empty prize_chips array leaves betPriceMap as it was.
					if (prizes != null && prizes.Count > 0) {
						foreach (SFSObject prizesObject in prizes) {
							int prize = prizesObject.GetInt ("prize");
							int section = prizesObject.GetInt ("section");
							if (!betPriceMap.ContainsKey (section)) {
								betPriceMap.Add (section, prize);
							}
						}
					}
					bool started = dt.GetBool ("started");
					nextSpin = dt.GetText ("next_spin");
					// game_id is read as a long here but as an int in bet_saved.
					spinID = dt.GetLong ("game_id").ToString ();
					bool autoClaim = dt.GetBool ("auto_claim");
					UIManager.Instance.UpdateInitResponse (userName, balance, inplay, spinNO, sec, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistoryList, started, spinID, nextSpin, autoClaim);
					break;

				case "timer":
					break;

				case "lucky":
					{
						// Reuses the locals declared in the init case, since all switch sections
						// share one scope. Any psv above 1 turns power spin mode on; for example,
						// 3 turns it on and 1 turns it off.
						powerSpinValue = dt.GetInt ("psv");
						Debug.Log (powerSpinValue + " psv");
						if (powerSpinValue > 1) {
							powerSpinMode = true;
						} else {
							powerSpinMode = false;
						}
						string luckyNum = dt.GetText ("tc");
						Debug.Log ("Lucky Number: " + luckyNum);
						bool winStatus = false;
						int winAmount = 0;
						int winSingleBet = 0;
						int winDoubleBet = 0;
						int winTripleBet = 0;
						int andharWinAmt = 0;
						int baharWinAmt = 0;
						GameUtil.TotalWinAmount totalWinAmt = new GameUtil.TotalWinAmount();

						// Win totals and the new balance are read only when a win key is present.
						// Otherwise balance keeps its last value and every win amount stays 0. The
						// andhar and bahar amounts are each optional within a win.
						if (dt.ContainsKey ("win"))
						{
							winStatus = true;
							winAmount = dt.GetInt ("win");
							Debug.Log ("Win Amount: " + winAmount);
							winSingleBet = dt.GetInt ("single_bet_won");
							winDoubleBet = dt.GetInt ("double_bet_won");
							winTripleBet = dt.GetInt ("triple_bet_won");

							totalWinAmt.singleWin = winSingleBet;
							totalWinAmt.doubleWin = winDoubleBet;
							totalWinAmt.tripleWin = winTripleBet;

							if (dt.ContainsKey ("andhar_bet_won"))
							{
								andharWinAmt = dt.GetInt ("andhar_bet_won");
								totalWinAmt.andarWin = andharWinAmt;
							}
							if (dt.ContainsKey ("bahar_bet_won"))
							{
								baharWinAmt = dt.GetInt ("bahar_bet_won");
								totalWinAmt.baharWin = baharWinAmt;
							}

							balance = dt.GetInt ("balance");
							Debug.Log (balance);
						}
						string spinIDs = (dt.GetInt ("gid")).ToString ();
						lucky_array = dt.GetSFSArray ("lucky_nos");
						spinHistoryList = new List<GameUtil.SpinHistory> ();
						foreach (SFSObject luckyRecord in lucky_array) {
							string timeStr = luckyRecord.GetText ("time");
							GameUtil.SpinHistory sHistory = new GameUtil.SpinHistory (luckyRecord.GetText ("lucky_no"), luckyRecord.GetInt ("bonus"), timeStr);
							spinHistoryList.Add (sHistory);
						}
						int lastbet = 0;
						// lastbet stays 0 when the response carries no bet key.
						if (dt.ContainsKey ("bet")) {
							//current bet for this spin if new game then 0
							lastbet = dt.GetInt ("bet");
						}
						UIManager.Instance.UpdateLuckyResponse (luckyNum, winStatus, lastbet, winAmount, totalWinAmt, spinHistoryList, balance, spinIDs,powerSpinMode,powerSpinValue);
					}
					break;

				case "betting":
					// This and the other bet-change cases below each refresh balance and the
					// in-play amount from the response before handing them to UIManager.
					balance = dt.GetInt ("balance");
					int inPlay = dt.GetInt("inplay");
					UIManager.Instance.UpdateBettingResponse (dt, balance, inPlay);
					break;

				case "double":
					ISFSArray doubleBetData = dt.GetSFSArray ("seats");
					balance = dt.GetInt("balance");
					inPlay = dt.GetInt("inplay");
					UIManager.Instance.UpdateDoubleResponse(balance, inPlay, doubleBetData);
					break;

				case "clear":
					balance = dt.GetInt ("balance");
					inPlay = dt.GetInt ("inplay");

					UIManager.Instance.UpdateClearResponse (balance, inPlay);
					break;

				case "stop":
					Debug.Log ("Game Stopped");
					// Coroutines and pending invokes are stopped and the listener removed before
					// UIManager is told, so no later response reaches a stopped game.
					StopAllCoroutines ();
					SFSConnect.Instance.CancelInvoke ();
					RemoveListener ();
					UIManager.Instance.UpdateStopResponse ();
					break;

				case "bonus":
					break;

				case "bet_not_saved":
					// Passes the balance already held, since this response carries none.
					UIManager.Instance.UpdateBetNotSavedResponse(balance);
					break;

				case "reset":
					powerSpinValue = 1;
					powerSpinMode = false;
					rules = dt.GetText ("rules");
					singleBetLimit = dt.GetInt ("single_bet_limit");
					doubleBetLimit = dt.GetInt ("double_bet_limit");
					tripleBetLimit = dt.GetInt ("triple_bet_limit");
					spinNO = (dt.GetInt ("spin_no")).ToString ();
					sec = dt.GetInt ("sec");
					// Local variable, so the gameID field used for printing keeps its old value.
					string gameID = dt.GetLong ("game_id").ToString ();
					spinID = dt.GetLong ("game_id").ToString ();
					nextSpin = dt.GetText ("next_spin");
					Debug.Log (nextSpin + " next Spin");
					UIManager.Instance.UpdateResetResponse (new GameUtil.ResetData (spinNO, sec, gameID,nextSpin,string.Empty));
					break;

				case "history":
					break;

				case "max":
					break;

				case "bet_saved":
					
					ISFSObject betInfo = dt.GetSFSObject ("bet_data");
					// The game_id text is split in half and a two-letter code for the current game
					// type is inserted between the halves. For example, 123456 under TC1 becomes
					// 123TC456; an odd length such as 12345 gives 12TC345 because the first half
					// rounds down. Game types not listed keep the plain number.
					string gamesID = betInfo.GetInt ("game_id").ToString ();
					int len = gamesID.Length/2;
					string one = gamesID.Substring(0, len);
					string two = gamesID.Substring(len, gamesID.Length - len);
					switch (UIManager.Instance.gameType)
					{
						case GameUtil.GameType.TC1:
							gamesID = one+"TC"+two;
							break;
						case GameUtil.GameType.DOUBLE_CHANCE:
							gamesID = one+"DC"+two;
							break;
						case GameUtil.GameType.GameS2W1:
						case GameUtil.GameType.GameS2W2:
							gamesID = one+"SW"+two;
							break;
						case GameUtil.GameType.GameJJ1:
							gamesID = one+"JJ"+two;
							break;
						case GameUtil.GameType.Game16C:
							gamesID = one+"SC"+two;
							break;
						case GameUtil.GameType.Game52C:
							gamesID = one+"FC"+two;
							break;
						case GameUtil.GameType.RT1:
							gamesID = one+"RT"+two;
							break;
					}
					long tId = betInfo.GetLong ("ticket_id");
					string nextSpinTime = betInfo.GetText ("next_spin");
					string ticketTime = betInfo.GetText ("ticket_time");
					Debug.Log (ticketTime+"  ticket time");
					int total_bet_amount = 0;

					ISFSArray dataArray = betInfo.GetSFSArray ("seats");

					List<Bets> numList = new List<Bets> ();
					List<Bets> wNumList = new List<Bets> ();
					List<Bets> bNumList = new List<Bets> ();
					List<GroupBets> groupBetList = new List<GroupBets> ();
					foreach (SFSObject singleBet in dataArray)
					{
						string seatNumberNew = singleBet.GetText ("seat");
						// Chips arrive as a float and are truncated before summing, so 10.9 counts
						// as 10.
						int chips = (int)singleBet.GetFloat ("chips");
						string groupId = singleBet.GetText ("groupId");
						total_bet_amount += chips;
						// Grouped game types keep each seat's group id in groupBetList. The rest
						// are sorted by seat text length 1, 2 or 3; a seat of any other length
						// counts toward the total but lands in no list.
						switch (UIManager.Instance.gameType)
						{
							case GameUtil.GameType.RT1:
							case GameUtil.GameType.Game52C:
							case GameUtil.GameType.TFC1:
							case GameUtil.GameType.GameJJ1:
							case GameUtil.GameType.Game16C:
							GroupBets oGroupBet = new GroupBets(groupId, seatNumberNew, chips, 0);
								groupBetList.Add (oGroupBet);
								break;
							
							default:
								Bets betInfoObj = new Bets (seatNumberNew, chips, 0);
								switch (seatNumberNew.Length)
								{
									case 1:
										numList.Add (betInfoObj);
										break;
									case 2:
										wNumList.Add (betInfoObj);
										break;
									case 3:
										bNumList.Add (betInfoObj);
										break;
								}
								break;
						}
					}
					// The history record casts the ticket_id from bet_data to int. The ticketID
					// field below takes the top-level ticket_id as full long text.
					GameHistory bet = new GameHistory (gamesID, total_bet_amount, 0, false, (int)tId, numList, wNumList, bNumList, string.Empty,0, nextSpinTime, ticketTime, false, 0, groupBetList, true);

					ticketID = dt.GetLong ("ticket_id").ToString ();
					nextSpinHis = dt.GetText ("next_spin");
					// Passes the stored balance, because this response does not update it.
					UIManager.Instance.UpdateBetSavedResponse (bet, balance, ticketID, nextSpinHis);
					break;

				case "claim_ticket":
					ticketID = (dt.GetLong("ticket_id")).ToString();
					// Ticket ids 0 and 1 leave balance unchanged; any other id takes the new
					// balance from the response.
					if (dt.GetLong ("ticket_id").ToString() != "0") {
						if (dt.GetLong ("ticket_id").ToString () != "1") {
							balance = (int)dt.GetLong ("balance");
						}
					}
					UIManager.Instance.UpdateClaimTicketResponse (ticketID, balance);
					break;

				case "auto_claim":
					bool autoClaimValue = dt.GetBool ("auto_claim");
					UIManager.Instance.UpdateAutoClaimResponse (autoClaimValue);
					break;

				case "claim_today_tickets":
					// Balance arrives as a long and is cast to int.
					balance = (int)dt.GetLong ("balance");
					Debug.Log (balance);
					UIManager.Instance.UpdateClaimTodayTicketResponse (balance);
					break;

				case "delete":
					string tickID = dt.GetLong("ticket_id").ToString();
					// A zero ticket id leaves balance as it was; any other id updates it.
					if (dt.GetLong ("ticket_id").ToString() != "0") { // delete successfull
						balance = (int)dt.GetLong ("balance");  // update balance
					}
					UIManager.Instance.UpdateDeleteResponse (tickID, balance);
					break;

				case "reBet":
					ISFSArray seatRes = dt.GetSFSArray ("seats");
					balance = dt.GetInt ("balance");
					inPlay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateRebetResponse(seatRes, balance, inPlay);
					break;

				case "clrsb":
					balance = dt.GetInt ("balance");
					string seatNo = dt.GetText ("seatno");
					int amountBet = dt.GetInt ("bet");
					inPlay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateClrSbResponse(balance,seatNo, amountBet, inPlay);
					break;

				case "betarr":
					ISFSArray seatData = dt.GetSFSArray ("bets");
					inPlay = dt.GetInt ("inplay");
					balance = dt.GetInt ("balance");
					UIManager.Instance.UpdateBetArrResponse(seatData, inPlay,balance);
					break;

				case "clrmb":
					ISFSArray clrMBData = dt.GetSFSArray ("bets");
					balance = dt.GetInt ("balance");
					inPlay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateClrMbResponse(clrMBData, balance, inPlay);
					break;

				case "randomBet":
					ISFSArray rndBetData = dt.GetSFSArray ("bets");
					balance = dt.GetInt ("balance");
					inPlay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateRandomBetResponse(rndBetData, balance, inPlay);
					break;

				case "paySlip":
					break;

				case "bet":
					balance = dt.GetInt ("balance");
					inPlay = dt.GetInt ("inplay");
					UIManager.Instance.UpdateBetResponse(balance, inPlay);
					break;

				case "bet_error":
					UIManager.Instance.UpdateBetErrorResponse();
					break;

				case "stop_betting":
					UIManager.Instance.UpdateStopBettingResponse ();
					break;
				}
			} catch (System.Exception ex) {
				Debug.Log ("Exception handling response: " + ex.Message+" >>> "+ex.StackTrace);
			}
		}

		void revertUISelectionSystem (string seatNo)
		{
			// A seat object that carries a UISetup is cleared directly. Otherwise the seat text
			// picks a notResBtns slot: 50 maps to 0 and 100 through 900 map to 1 through 9. Any
			// other text falls back to slot 0.
			if (GameObject.Find (seatNo).GetComponent<TC1.UISetup> ()) {
				TC1.UISetup UI = GameObject.Find (seatNo).GetComponent<TC1.UISetup> ();
				UI.clear (false);
			} else {
				int index = 0;
				if (seatNo == "50") {
					index = 0;
				}
				if (seatNo == "100") {
					index = 1;
				}
				if (seatNo == "200") {
					index = 2;
				}
				if (seatNo == "300") {
					index = 3;
				}
				if (seatNo == "400") {
					index = 4;
				}
				if (seatNo == "500") {
					index = 5;
				}
				if (seatNo == "600") {
					index = 6;
				}
				if (seatNo == "700") {
					index = 7;
				}
				if (seatNo == "800") {
					index = 8;
				}
				if (seatNo == "900") {
					index = 9;
				}
				TC1.UISetup UI = notResBtns [index].GetComponent<TC1.UISetup> ();
				UI.clear (false);
			}
		}

		void HandleHistory (ISFSObject dt)
		{
		}

		public void SendHistoryRequest ()
		{
			HandleHistory (null);
		}

		public void SendPaySlipRequest ()
		{
		}

		void HandleInstantiatePlayer (ISFSObject dt)
		{

		}

		public void SendSpawnRequest ()
		{
			// Records the send time before the request goes out; the init case later stamps
			// responceTime.
			requesTime = DateTime.Now;
			Debug.Log ("spawn req "+requesTime+" : reques time");
			SFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "spawnMe");

			SFSConnect.Instance.SendExtensionRequest ("PRINTER_SPAWN_ME", data);
		}

		void OnUserLeaveRoom (BaseEvent evt)
		{
			Debug.Log ("OnUserLeaveRoom");
		}

		public void Disconnect ()
		{
			Debug.Log ("player ------------ Disconnect");
			// Unsubscribes first so nothing is handled while the connection shuts down.
			RemoveListener ();
			SFSConnect.Instance.OnApplicationQuit ();
		}

		private void OnApplicationQuit ()
		{
			SFSConnect.Instance.OnApplicationQuit ();
		}
	}
}
