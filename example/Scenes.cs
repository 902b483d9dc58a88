// The host's part: builds the scenes that the Unity editor would hold (objects, the project's
// components, the children the code reaches and the button bindings) and runs the player.
using System;
using System.Linq;
using Aptitude;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Setup must run before Player.Run loads the first scene, because it registers a builder for every
/// scene name that SceneManager can load; Program.Main keeps that order.
/// </summary>
public static class Scenes
{
	// The game scenes UIManager.WaitForSceneLoad names, with each game's seats.
	static readonly string[] digits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	// The player's build settings, then the scenes.
	public static void Setup ()
	{
		Application.version = "1.0";
		Application.identifier = "com.timer.printer";
		// The data path becomes the directory the player was started from, so any path built from
		// Application.dataPath resolves against the launch directory.
		Application.dataPath = System.IO.Directory.GetCurrentDirectory ();
		// Program runs "Loader" first; "wheel" holds the main interface built by BuildMain.
		SceneManager.Register ("Loader", BuildLoader);
		SceneManager.Register ("wheel", BuildMain);
		// Game90 gets 30 seats: the ten single digits, then "00" to "99" in steps of 11, then
		// "000" to "999" the same way.
		SceneManager.Register ("Game90", () => BuildGame<TC1.Game, TC1.Highlight> ("TC1", Join (digits, Repeat (2), Repeat (3))));
		// Both spin-the-wheel games use only the ten single-digit seats.
		SceneManager.Register ("GameS2W", () => BuildGame<STW1.GameSpin, STW1.HighlightSTW> ("STW1", digits));
		SceneManager.Register ("GameS2W2", () => BuildGame<STW2.GameSpin, STW2.HighlightSTW> ("STW2", digits));
		SceneManager.Register ("GameDC", () => BuildGame<DC1.GameDC, TC1.Highlight> ("DC1", Join (digits, Repeat (2))));
		SceneManager.Register ("GameDCI1", () => BuildGame<DCI1.GameDCI, TC1.Highlight> ("DCI1", Join (digits, Repeat (2))));
		// AB1 gets 20 seats, "A0" to "A9" followed by "B0" to "B9".
		SceneManager.Register ("GameDC_AB", () => BuildGame<AB1.GameDC_AB, TC1.Highlight> ("AB1", Join (Prefix ("A", digits), Prefix ("B", digits))));
		// Cards (3, 4) yields 12 seats, "00" to "23"; Game16C gets 16 seats and TFC1 gets 24.
		SceneManager.Register ("GameJJ_PS", () => BuildGame<JJ1.GameJoker, JJ1.HighLightJJ> ("JJ1", Cards (3, 4)));
		SceneManager.Register ("Game16C", () => BuildGame<SC1.GameJoker16C, JJ1.HighLightJJ> ("SC1", Cards (4, 4)));
		SceneManager.Register ("Game52C", () => BuildGame<FC1.Game52C, JJ1.HighLightJJ> ("FC1", Cards52 ()));
		// Numbers (38) yields "0" to "37", with no padding.
		SceneManager.Register ("GameR", () => BuildGame<RT1.GameR, TC1.Highlight> ("RT1", Numbers (38)));
		// ABC1 has only two seats.
		SceneManager.Register ("GameABC", () => BuildGame<ABC1.GameAB, TC1.Highlight> ("ABC1", new[] { "0", "1" }));
		SceneManager.Register ("GameTFC1", () => BuildGame<TFC1.GameTFC, TC1.Highlight> ("TFC1", Cards (6, 4)));
	}

	static string[] Join (params string[][] parts)
	{
		// Flattens the arrays in argument order, so the seats keep the order in which the groups
		// are passed.
		return parts.SelectMany (p => p).ToArray ();
	}

	static string[] Repeat (int length)
	{
		// Repeats the digit's only character: Repeat (3) turns "4" into "444", so the result runs
		// "000", "111", … "999".
		return Array.ConvertAll (digits, d => new string (d [0], length));
	}

	static string[] Prefix (string prefix, string[] seats)
	{
		// Keeps the seats' order; Prefix ("B", digits) gives "B0" to "B9".
		return Array.ConvertAll (seats, s => prefix + s);
	}

	static string[] Numbers (int count)
	{
		// Seat i is named by its plain decimal index, so a count of 0 gives an empty array.
		string[] seats = new string[count];
		for (int i = 0; i < count; i++) {
			seats [i] = i.ToString ();
		}
		return seats;
	}

	// Card seats: value then suit, as InfoPanel.JJResultProcessTxt reads them.
	static string[] Cards (int values, int suits)
	{
		// The index v * suits + s keeps all suits of one value together: with 4 suits, value 2 and
		// suit 3 land at index 11 under the name "23".
		string[] seats = new string[values * suits];
		for (int v = 0; v < values; v++) {
			for (int s = 0; s < suits; s++) {
				seats [v * suits + s] = v.ToString () + s;
			}
		}
		return seats;
	}

	// 52 cards: suit then value 0..12.
	static string[] Cards52 ()
	{
		// The index s * 13 + v puts suits in blocks of 13: suit 1, value 12 lands at index 25
		// under the name "112". Values 10 to 12 make three-character names.
		string[] seats = new string[52];
		for (int s = 0; s < 4; s++) {
			for (int v = 0; v < 13; v++) {
				seats [s * 13 + v] = s.ToString () + v;
			}
		}
		return seats;
	}

	/// <summary>
	/// Parents with worldPositionStays false, so the child takes the parent's local space. The
	/// active state is set last, so passing false leaves the object inactive from the start.
	/// </summary>
	public static GameObject Make (string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent, false);
		}
		go.SetActive (active);
		return go;
	}

	static Text Label (Transform parent, string name, string text)
	{
		// The label is a fresh child object named as given; callers keep the returned Text in
		// component fields.
		Text t = Make (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static Button Btn (Transform parent, string name, UnityAction onClick)
	{
		GameObject go = Make (name, parent);
		// Every button gets an Image for its graphic. A null action leaves the click list empty,
		// for the caller or a component to fill.
		go.AddComponent<Image> ();
		Button b = go.AddComponent<Button> ();
		if (onClick != null) {
			b.onClick.AddListener (onClick);
		}
		return b;
	}

	static Toggle Tgl (Transform parent, string name, UnityAction<bool> onChange)
	{
		// The listener gets the new isOn value; the lambdas in this file ignore it and call their
		// method on every change.
		Toggle t = Make (name, parent).AddComponent<Toggle> ();
		if (onChange != null) {
			t.onValueChanged.AddListener (onChange);
		}
		return t;
	}

	static InputField Field (Transform parent, string name)
	{
		return Make (name, parent).AddComponent<InputField> ();
	}

	// A scroll list: container / Viewport / Content, as InfoPanel reaches it.
	static GameObject List (Transform parent, string name)
	{
		GameObject cont = Make (name, parent);
		// Content sits inside Viewport, so code that reaches rows goes container, then Viewport,
		// then Content.
		Make ("Content", Make ("Viewport", cont.transform).transform);
		return cont;
	}

	static AlertDialog Alert (Transform parent)
	{
		// The alert starts inactive. Its OK button hides it again by deactivating the whole dialog
		// object.
		GameObject go = Make ("AlertDialog", parent, false);
		AlertDialog alert = go.AddComponent<AlertDialog> ();
		alert.messageTxt = Label (go.transform, "Message", "");
		alert.okButton = Btn (go.transform, "OkButton", () => go.SetActive (false));
		return alert;
	}

	static void BuildLoader ()
	{
		// The Loader scene holds a camera, an event system and one canvas. The canvas carries the
		// Loader component and every object Loader is given.
		Make ("Main Camera").AddComponent<Camera> ();
		Make ("EventSystem").AddComponent<EventSystem> ();
		GameObject canvas = Make ("Canvas");
		canvas.AddComponent<Canvas> ();
		Loader loader = canvas.AddComponent<Loader> ();
		loader.slider = Make ("Slider", canvas.transform).AddComponent<Slider> ();
		loader.initialLoaderBg = Make ("LoaderBg", canvas.transform);
		GameObject update = Make ("UpdatePanel", canvas.transform);
		loader.updatePanel = update.AddComponent<UpdateDialog> ();
		loader.updatePanel.messageTxt = Label (update.transform, "Message", "");
		loader.alertDialog = Alert (canvas.transform);
	}

	static void BuildMain ()
	{
		GameObject cam = Make ("Main Camera");
		cam.AddComponent<Camera> ();
		// GameController, its spin sound, LoginController and SFSConnect all sit on the camera.
		// SFSConnect.Instance finds the SFSConnect there through FindObjectOfType.
		GameController gameController = cam.AddComponent<GameController> ();
		gameController.wheelSpinSound = cam.AddComponent<AudioSource> ();
		LoginController loginController = cam.AddComponent<LoginController> ();
		cam.AddComponent<SFSConnect> ();
		Make ("EventSystem").AddComponent<EventSystem> ();
		GameObject audio = Make ("Audio");
		audio.AddComponent<AudioManager> ().effectsSource = audio.AddComponent<AudioSource> ();
		Make ("AssetLoader").AddComponent<AssetLoader> ();

		GameObject canvas = Make ("Canvas");
		canvas.AddComponent<Canvas> ();
		canvas.AddComponent<GameManager> ();
		UIManager ui = canvas.AddComponent<UIManager> ();
		Transform c = canvas.transform;
		// The prefab holder is inactive, so the particle template under it stays out of the
		// running scene.
		GameObject prefabs = Make ("Prefabs", c, false);
		ui.winParticlePrefab = Make ("WinParticles", prefabs.transform);
		ui.winParticlePrefab.AddComponent<ParticleSystem> ();
		ui.printJob = Make ("Printer", c).AddComponent<PrinterComponents.PrinterJob> ();

		// Header: its first two children are what SwitchTab shows for the spin game.
		GameObject headerObj = Make ("Header", c);
		Header header = headerObj.AddComponent<Header> ();
		ui.header = header;
		// The lobby tab calls SwitchTab (true). The game tab gets no click action here.
		ui.lobbyTab = Btn (headerObj.transform, "LobbyTab", () => ui.SwitchTab (true)).gameObject;
		ui.lobbyText = Label (ui.lobbyTab.transform, "Text", "LOBBY");
		header.lobbyTxt = ui.lobbyText;
		ui.tripleChanceTab = Btn (headerObj.transform, "GameTab", null).gameObject;
		ui.GameNameTxt = Label (ui.tripleChanceTab.transform, "Text", "");
		// The close button quits the player outright.
		header.closeGameBtn = Btn (headerObj.transform, "CloseGame", Application.Quit);
		Btn (headerObj.transform, "Minimize", ui.OnMinimizeButtonClick);
		ui.keyBtn = Btn (headerObj.transform, "KeyButton", () => ui.passwordDialog.SetActive (true)).gameObject;
		// Only one version label is built, so gameVersion has a single entry.
		ui.gameVersion = new[] { Label (headerObj.transform, "Version", "") };

		GameObject front = Make ("Front", c);
		ui.frontPanel = front;

		// Login panel: the selectables in tab order.
		GameObject loginObj = Make ("Login", front.transform);
		Login login = loginObj.AddComponent<Login> ();
		ui.login = loginObj;
		login.usernameField = Field (loginObj.transform, "Username");
		// Login and LoginController share the same username field. LoginController reads its text
		// when the login button is pressed.
		loginController.nameInput = login.usernameField;
		loginController.passInput = Field (loginObj.transform, "Password");
		// The toggle's new value is ignored; RemeberToggle runs on every change.
		login.rememberMe = Tgl (loginObj.transform, "RememberMe", on => ui.RemeberToggle ());
		ui.rememberMeT = login.rememberMe;
		login.loginButton = Btn (loginObj.transform, "LoginButton", loginController.OnLoginButtonClick);
		Btn (loginObj.transform, "SignUpButton", login.OnSignUp);
		// The login loader starts hidden and gets an Animator, so the loader-animation calls have
		// one to drive.
		login.loader = Make ("Loader", loginObj.transform, false);
		login.loader.AddComponent<Animator> ();
		login.clsBtnHolderBg = Make ("CloseHolder", loginObj.transform).AddComponent<Image> ();

		// Lobby: one button per game room; LobbyCS.Start moves its first child's second child.
		GameObject lobbyObj = Make ("Lobby", front.transform, false);
		LobbyCS lobby = lobbyObj.AddComponent<LobbyCS> ();
		ui.lobby = lobbyObj;
		GameObject games = Make ("Games", lobbyObj.transform);
		Label (games.transform, "Title", "GAMES");
		// These names and their order match SFSConnect.rooms. Each button sends its room name to
		// gamePlayBtnPressed.
		string[] rooms = { "TC1", "STW1", "STW2", "DC1", "DCI1", "AB1", "JJ1", "SC1", "FC1", "RT1", "ABC1", "TFC1" };
		lobby.gameButtons = new GameObject[rooms.Length];
		for (int i = 0; i < rooms.Length; i++) {
			// room is declared inside the loop, so each click lambda captures its own name. A
			// lambda that captured i would see the loop's final value.
			string room = rooms [i];
			lobby.gameButtons [i] = Btn (games.transform, room, () => lobby.gamePlayBtnPressed (room)).gameObject;
		}

		ui.gameLoader = Make ("GameLoader", c);
		// The GenericLoader's slider is the Progress child of the game loader.
		ui.gameLoader.AddComponent<GenericLoader> ().slider = Make ("Progress", ui.gameLoader.transform).AddComponent<Slider> ();

		GameObject pwd = Make ("PasswordDialog", c);
		ui.passwordDialog = pwd;
		// The dialog is opened by the header's KeyButton, and its Close button hides it.
		PasswordDialog pwdDialog = pwd.AddComponent<PasswordDialog> ();
		pwdDialog.oldPassword = Field (pwd.transform, "OldPassword");
		pwdDialog.newPassword = Field (pwd.transform, "NewPassword");
		Btn (pwd.transform, "Submit", pwdDialog.OnSubmit);
		Btn (pwd.transform, "Close", () => pwd.SetActive (false));

		GameObject signup = Make ("Signup", c);
		ui.signupPanel = signup;
		signup.AddComponent<Signup> ();
		Label (signup.transform, "Text", "Ask your operator for an account.");
		Btn (signup.transform, "Close", () => signup.SetActive (false));

		// The retry panel starts hidden; its Close button hides it again.
		ui.retryConPanel = Make ("RetryPanel", c, false);
		Label (ui.retryConPanel.transform, "Text", "Connection lost: log in again.");
		Btn (ui.retryConPanel.transform, "Close", () => ui.retryConPanel.SetActive (false));
		ui.updateDialog = Make ("UpdateDialog", c);
		ui.bulletinBoard = Make ("BulletinBoard", c, false);
		ui.bulletinBoard.AddComponent<BulletinBoard> ();
		// ui.alertDialog holds the dialog's GameObject, not its AlertDialog component.
		ui.alertDialog = Alert (c).gameObject;
		ui.popUpMsg = Make ("PopUp", c, false);
		Label (ui.popUpMsg.transform, "Text", "");
	}

	// A game scene: its canvas (not named "Canvas") holds the game object as first child.
	static void BuildGame<T, THighlight> (string name, string[] seats) where T : GameUtil.GameCentre where THighlight : TC1.Highlight
	{
		GameObject canvas = Make ("GameCanvas");
		canvas.AddComponent<Canvas> ();
		// The game object starts inactive, as the canvas's first child, so its components wait
		// until something activates it.
		GameObject gameObj = Make (name, canvas.transform, false);
		T game = gameObj.AddComponent<T> ();
		Transform g = gameObj.transform;

		GameObject board = Make ("Board", g);
		foreach (string seat in seats) {
			// Each seat is a button named by its seat string, which GameCentre.GetSeatBySeatNo
			// finds by name. Its click goes to its own UISetup.OnSeatPressed.
			TC1.UISetup setup = Btn (board.transform, seat, null).gameObject.AddComponent<TC1.UISetup> ();
			setup.GetComponent<Button> ().onClick.AddListener (setup.OnSeatPressed);
		}
		GameObject chips = Make ("Chips", g);
		// selectedChip is sized from chipValues, with one "Selected" marker per chip button, so
		// the indexes SelectChip uses line up with chipValues.
		game.selectedChip = new GameObject[game.chipValues.Length];
		for (int i = 0; i < game.chipValues.Length; i++) {
			// index is a per-iteration copy. By click time i would already be past the last chip.
			int index = i;
			Button chip = Btn (chips.transform, "Chip" + game.chipValues [i], () => game.SelectChip (index));
			game.selectedChip [i] = Make ("Selected", chip.transform);
		}
		// Clear is bound to OnClearLeftRandom, which sends the server a clear request.
		game.clearBtn = Btn (g, "Clear", game.OnClearLeftRandom);
		game.doubleBtn = Btn (g, "Double", game.OnDoublePressed);
		// The toggle's value is ignored; UIManager.AutoClaim runs on every change.
		game.autoClaimToggle = Tgl (g, "AutoClaim", on => UIManager.Instance.AutoClaim ());
		game.ticketInput = Field (g, "TicketNo");
		Btn (g, "Claim", game.OnClaimPressed);
		Btn (g, "Cancel", game.OnCancelPressed);
		Btn (g, "Info", () => UIManager.Instance.OnInfoPressed ());
		game.highlight = Make ("Highlight", g);
		// THighlight must derive from TC1.Highlight, so both highlight families fit any game
		// scene.
		game.highlight.AddComponent<THighlight> ();
		game.winLabel = Make ("WinLabel", g, false);
		game.winTxt = Label (game.winLabel.transform, "Win", "");
		// The info panel must exist before the next two lines, which read its InfoPanel component.
		game.infoPanel = BuildInfoPanel (g);
		// The pay check prices digit seats only (InfoPanel.PreparePayslip).
		game.infoPanel.GetComponent<InfoPanel> ().payBtn.gameObject.SetActive (Array.IndexOf (new[] { "TC1", "STW1", "STW2", "DC1", "DCI1" }, name) >= 0);
		// The rules label sits under the info panel's Rules tab, so the rules text the game
		// receives shows there.
		game.rulesTxt = Label (game.infoPanel.GetComponent<InfoPanel> ().rulesTab.transform, "Text", "");
	}

	static GameObject BuildInfoPanel (Transform parent)
	{
		// The panel starts hidden; the tabs under it are built active.
		GameObject panel = Make ("InfoPanel", parent, false);
		InfoPanel info = panel.AddComponent<InfoPanel> ();
		Transform p = panel.transform;
		info.rulesBtn = Btn (p, "RulesTab", info.OnRulesPressed);
		info.payBtn = Btn (p, "PayCheckTab", info.OnPayCheckPressed);
		// History's View passes true to viewResultPressed, and the Results tab's View passes
		// false.
		info.historyBtn = Btn (p, "HistoryTab", () => info.OnHistoryPressed ());
		info.ReportBtn = Btn (p, "ReportTab", info.OnReportPressed);
		info.ResultBtn = Btn (p, "ResultTab", info.OnResultPressed);
		Btn (p, "Close", info.OnCloseInfoDialog);

		info.rulesTab = Make ("Rules", p);
		info.payCheckTab = Make ("PayCheck", p);
		// The pay check tab holds three scroll lists, for single, double and triple pay slips.
		info.singlePaySlipCont = List (info.payCheckTab.transform, "Single");
		info.doublePaySlipCont = List (info.payCheckTab.transform, "Double");
		info.triplePaySlipCont = List (info.payCheckTab.transform, "Triple");

		info.historyTab = Make ("History", p);
		Transform h = info.historyTab.transform;
		info.gameHistory0 = Calendar (h, "From");
		info.gameHistory1 = Calendar (h, "To");
		info.historyViewBtn = Btn (h, "View", () => info.viewResultPressed (true));
		info.gameHistoryCont = List (h, "Tickets");
		info.claimButtonGH = Btn (h, "Claim", info.ClaimTicket);
		info.cancelButtonGH = Btn (h, "Cancel", info.DeleteTicket);
		info.allClaimButtonGH = Btn (h, "ClaimAll", info.AllClaimTicket);
		info.detailsButtonGH = Btn (h, "Details", info.DetailsPressed);
		Btn (h, "Reprint", info.PrintTicket);
		info.claimPrintT = Tgl (h, "ClaimPrint", on => info.ClaimPrint ());
		info.cancelPrintT = Tgl (h, "CancelPrint", on => info.CancelPrint ());
		info.allHistory = Tgl (h, "AllHistory", on => info.AllHistory ());
		GameObject pages = Make ("Pages", h);
		PageControl pageControl = pages.AddComponent<PageControl> ();
		// The paging buttons get no click action here.
		pageControl.decreaseBtn = Btn (pages.transform, "Previous", null);
		pageControl.increaseBtn = Btn (pages.transform, "Next", null);
		info.historyPageControl = pageControl;
		info.gameHistoryLoadingPanel = Make ("Loading", h, false);

		// The bet details tab starts hidden.
		info.betDetailsTab = Make ("Details", p, false);
		info.betDetailsConstant = List (info.betDetailsTab.transform, "Bets");

		info.reportTab = Make ("Report", p);
		info.reportTab.AddComponent<Report> ();

		info.ResultTab = Make ("Results", p);
		Transform r = info.ResultTab.transform;
		info.resultCalendar = Calendar (r, "Day");
		info.resultViewBtn = Btn (r, "View", () => info.viewResultPressed (false));
		info.resultCont = List (r, "Results");
		info.resultLoadingPanel = Make ("Loading", r, false);

		// Prefabs, kept inactive as Unity keeps them out of the scene.
		Transform prefabs = Make ("Prefabs", p, false).transform;
		// The pay slip slot prefab has three labels, whose names are how code that fills slots
		// finds them.
		info.paySlipSlotPrefab = Make ("Slot", prefabs);
		foreach (string child in new[] { "NumberTxt", "BetTxt", "PrizeTxt" }) {
			Label (info.paySlipSlotPrefab.transform, child, "");
		}
		// The history row is a button, so rows can be pressed. It carries one label per ticket
		// column.
		GameObject row = Btn (prefabs, "Row", null).gameObject;
		row.AddComponent<GameHistoryRow> ();
		foreach (string child in new[] { "TicketID", "BetTxt", "GameIdTxt", "WonTxt", "EndPTxt", "ClaimTxt", "ResultTxt", "DrawTimeTxt", "CommTxt", "TicketTimeTxt" }) {
			Label (row.transform, child, "");
		}
		info.gameHistoryPrefab = row;
		info.resultPrefab = Make ("Result", prefabs);
		Label (info.resultPrefab.transform, "Time", "");
		// The Result label has its own children, a Card image and a nested Text.
		Text result = Label (info.resultPrefab.transform, "Result", "");
		Make ("Card", result.transform).AddComponent<Image> ();
		Label (result.transform, "Text", "");
		info.BetDetailsItem = Make ("Bet", prefabs);
		foreach (string child in new[] { "Seat", "Chips", "Prize" }) {
			Label (info.BetDetailsItem.transform, child, "");
		}
		return panel;
	}

	static CalendarController Calendar (Transform parent, string name)
	{
		// Open shows the date popup, whose buttons step the day by -1 or +1.
		GameObject go = Make (name, parent);
		CalendarController calendar = go.AddComponent<CalendarController> ();
		GameObject popup = Make ("Popup", go.transform, false);
		Btn (popup.transform, "PreviousDay", () => calendar.ChangeDay (-1));
		Btn (popup.transform, "NextDay", () => calendar.ChangeDay (1));
		calendar.dateTxt = Label (go.transform, "Date", "");
		Btn (go.transform, "Open", () => popup.SetActive (true));
		// Reset runs only after dateTxt is assigned.
		calendar.Reset ();
		return calendar;
	}
}
