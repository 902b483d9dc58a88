// A plain stand-in for the game's server: users, balances, rounds, tickets and results in memory,
// the game connection on TCP 9933 (the wire of stubs/Sfs2X) and the HTTP answers on 9097 and 8045.
// Every answer is computed from the requests and this state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using Sfs2X;
using Sfs2X.Entities.Data;

namespace GameServer
{
	public class ServerSettings
	{
		public string ClientVersion { get; set; } = "1.0";
		public double RoundSeconds { get; set; } = 60;
		public int PongDelayMs { get; set; } = 0;
		public string UsersFile { get; set; } = Path.Combine (AppContext.BaseDirectory, "users.json");

		public static ServerSettings FromEnvironment ()
		{
			ServerSettings settings = new ServerSettings ();
			settings.ClientVersion = Environment.GetEnvironmentVariable ("CLIENT_VERSION") ?? settings.ClientVersion;
			double seconds;
			if (double.TryParse (Environment.GetEnvironmentVariable ("ROUND_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				settings.RoundSeconds = seconds;
			}
			settings.PongDelayMs = Number ("PONG_DELAY_MS", settings.PongDelayMs);
			settings.UsersFile = Environment.GetEnvironmentVariable ("USERS_FILE") ?? settings.UsersFile;
			return settings;
		}

		static int Number (string name, int fallback)
		{
			int value;
			return int.TryParse (Environment.GetEnvironmentVariable (name), out value) ? value : fallback;
		}
	}

	class Account
	{
		public int Id;
		public string Name, Password;
		public int Balance;
		public bool AutoClaim;
		public List<string> Games;
	}

	class Bet
	{
		public string Seat, Group;
		public int Chips, Prize;
	}

	class Ticket
	{
		public int Id, GameId, Win;
		public Account Owner;
		public Game Game;
		public List<Bet> Bets;
		public DateTime Time;
		public string SpinTime, Result;
		public bool Claimed, Cancelled;
		public int Played { get { return Bets.Sum (b => b.Chips); } }
		public bool Claimable { get { return Result != null && Win > 0 && !Claimed && !Cancelled; } }
	}

	class Draw
	{
		public string LuckyNo, Code;
		public DateTime Time;
	}

	class GameRoom
	{
		public int Id, SpinNo, GameId;
		public string Name;
		public Game Game;
		public bool Open, Drawn;
		public DateTime BetEnd, DrawEnd, ShowEnd;
		public Dictionary<Account, List<Bet>> Bets = new Dictionary<Account, List<Bet>> ();
		public List<Ticket> RoundTickets = new List<Ticket> ();
		public List<Draw> Draws = new List<Draw> ();
	}

	class Session
	{
		public TcpClient Client;
		public StreamWriter Writer;
		public Account Account;
		public string Room;

		public void Send (SFSObject message)
		{
			lock (this) {
				try {
					Wire.Write (Writer, message);
				} catch (Exception) {
					Client.Close ();
				}
			}
		}

		public void Send (string cmd, ISFSObject parameters)
		{
			Send (Wire.Extension (cmd, parameters));
		}
	}

	public partial class Server
	{
		public const int VersionPort = 9097, HistoryPort = 8045, GamePort = 9933;
		const string Lobby = "Lobby";

		readonly object gate = new object ();
		readonly ServerSettings settings;
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account> ();
		readonly Dictionary<string, GameRoom> rooms = new Dictionary<string, GameRoom> ();
		readonly List<Ticket> tickets = new List<Ticket> ();
		readonly List<Session> sessions = new List<Session> ();
		readonly Random random = new Random ();
		readonly List<TcpListener> listeners = new List<TcpListener> ();
		Thread ticker;
		int nextTicketId = 1000, roundCount;
		volatile bool stopped;

		Server (ServerSettings settings)
		{
			this.settings = settings;
			JsonData users = JsonMapper.ToObject (File.ReadAllText (settings.UsersFile));
			for (int i = 0; i < users.Count; i++) {
				Account account = new Account { Id = i + 1, Name = (string)users [i] ["name"], Password = (string)users [i] ["password"] };
				account.Balance = (int)users [i] ["balance"];
				if (users [i].Keys.Contains ("games")) {
					account.Games = new List<string> ();
					foreach (JsonData game in users [i] ["games"]) {
						account.Games.Add ((string)game);
					}
				}
				accounts [account.Name] = account;
			}
			foreach (KeyValuePair<string, Game> entry in Game.Rooms) {
				GameRoom room = new GameRoom { Id = rooms.Count + 2, Name = entry.Key, Game = entry.Value };
				rooms [room.Name] = room;
				NewRound (room);
			}
		}

		public static Server Start (ServerSettings settings)
		{
			Server server = new Server (settings);
			server.Listen (GamePort, server.Serve);
			server.Listen (VersionPort, client => server.ServeHttp (client, server.Version));
			server.Listen (HistoryPort, client => server.ServeHttp (client, server.History));
			server.ticker = new Thread (server.Tick) { IsBackground = true, Name = "rounds" };
			server.ticker.Start ();
			return server;
		}

		void Listen (int port, Action<TcpClient> serve)
		{
			TcpListener listener = new TcpListener (IPAddress.Loopback, port);
			listener.Start ();
			listeners.Add (listener);
			new Thread (() => {
				try {
					while (true) {
						TcpClient client = listener.AcceptTcpClient ();
						new Thread (() => serve (client)) { IsBackground = true }.Start ();
					}
				} catch (Exception) {
					// The listener was stopped.
				}
			}) { IsBackground = true, Name = "listen " + port }.Start ();
		}

		// Tells every player in a game room the game stopped, then closes everything.
		public void Stop ()
		{
			lock (gate) {
				if (stopped) {
					return;
				}
				stopped = true;
				foreach (Session session in sessions.Where (s => rooms.ContainsKey (s.Room ?? ""))) {
					session.Send ("stop", new SFSObject ());
				}
				foreach (TcpListener listener in listeners) {
					listener.Stop ();
				}
				foreach (Session session in sessions) {
					session.Client.Close ();
				}
				sessions.Clear ();
			}
			ticker.Join ();
		}

		static string Stamp (DateTime time)
		{
			return time.ToString ("ddd MMM dd HH:mm:ss 'CEST' yyyy", CultureInfo.InvariantCulture);
		}

		// ---- the game connection ----

		void Serve (TcpClient client)
		{
			Session session = new Session { Client = client, Writer = new StreamWriter (client.GetStream (), Wire.Utf8) };
			lock (gate) {
				if (stopped) {
					client.Close ();
					return;
				}
				sessions.Add (session);
			}
			try {
				StreamReader reader = new StreamReader (client.GetStream (), Wire.Utf8);
				SFSObject message;
				while ((message = Wire.Read (reader)) != null) {
					lock (gate) {
						if (!stopped) {
							Handle (session, message);
						}
					}
				}
			} catch (Exception) {
			}
			lock (gate) {
				sessions.Remove (session);
			}
			client.Close ();
		}

		void Handle (Session session, SFSObject message)
		{
			switch (message.GetUtfString ("t")) {
			case Wire.LOGIN:
				Account account;
				SFSObject answer;
				if (!accounts.TryGetValue (message.GetUtfString ("user") ?? "", out account)) {
					answer = Wire.Envelope (Wire.LOGIN_ERROR);
					answer.PutUtfString ("message", "Unknown user: " + message.GetUtfString ("user"));
				} else if (account.Password != message.GetUtfString ("password")) {
					answer = Wire.Envelope (Wire.LOGIN_ERROR);
					answer.PutUtfString ("message", "Wrong password for " + account.Name);
				} else {
					session.Account = account;
					session.Room = null;
					answer = Wire.Envelope (Wire.LOGIN);
					answer.PutInt ("id", account.Id);
					answer.PutUtfString ("name", account.Name);
				}
				session.Send (answer);
				break;
			case Wire.JOIN:
				Join (session, message.GetUtfString ("room"));
				break;
			case Wire.PING:
				SFSObject pong = Wire.Envelope (Wire.PONG);
				pong.PutLong ("n", message.GetLong ("n"));
				Task.Delay (Math.Max (0, settings.PongDelayMs)).ContinueWith (_ => session.Send (pong));
				break;
			case Wire.EXT:
				if (session.Account != null) {
					try {
						Extension (session, message.GetUtfString ("cmd"), message.GetSFSObject ("p") ?? new SFSObject ());
					} catch (Exception e) {
						Console.WriteLine ("request " + message.GetUtfString ("cmd") + " failed: " + e.Message);
					}
				}
				break;
			}
		}

		void Join (Session session, string name)
		{
			if (session.Account == null) {
				SFSObject error = Wire.Envelope (Wire.JOIN_ERROR);
				error.PutUtfString ("message", "Log in before joining a room");
				session.Send (error);
				return;
			}
			// An unknown room, or one the user is not assigned, is refused.
			if (name != Lobby && (!rooms.ContainsKey (name ?? "") || session.Account.Games != null && !session.Account.Games.Contains (name))) {
				SFSObject error = new SFSObject ();
				error.PutLong ("error_code", 19);
				session.Send ("join_room", error);
				return;
			}
			session.Room = name;
			SFSObject answer = Wire.Envelope (Wire.JOIN);
			answer.PutInt ("id", name == Lobby ? 1 : rooms [name].Id);
			answer.PutUtfString ("name", name);
			SFSArray users = new SFSArray ();
			foreach (Account account in InRoom (name).Select (s => s.Account).Distinct ()) {
				SFSObject user = new SFSObject ();
				user.PutInt ("id", account.Id);
				user.PutUtfString ("name", account.Name);
				users.AddSFSObject (user);
			}
			answer.PutSFSArray ("users", users);
			session.Send (answer);
		}

		IEnumerable<Session> InRoom (string name)
		{
			return sessions.Where (s => s.Account != null && s.Room == name).ToList ();
		}

		void Extension (Session session, string cmd, ISFSObject p)
		{
			Account account = session.Account;
			GameRoom room;
			rooms.TryGetValue (session.Room ?? "", out room);
			SFSObject answer = new SFSObject ();
			switch (cmd) {
			case "PRINTER_SPAWN_ME":
				if (room != null) {
					session.Send ("init", Init (room, account));
				}
				return;
			case "PRINTER_BET":
				string seat = p.GetText ("seat");
				int chips = p.ContainsKey ("chips") ? p.GetInt ("chips") : 0;
				if (room == null || !room.Open || chips <= 0 || chips > account.Balance || !room.Game.Valid (seat)) {
					session.Send ("bet_error", answer);
					return;
				}
				List<Bet> bets = BetsOf (room, account);
				string group = p.GetText ("group") ?? "";
				Bet bet = bets.FirstOrDefault (b => b.Seat == seat && b.Group == group);
				if (bet == null) {
					bets.Add (bet = new Bet { Seat = seat, Group = group });
				}
				bet.Chips += chips;
				account.Balance -= chips;
				PutPlay (answer, room, account);
				session.Send ("bet", answer);
				return;
			case "PRINTER_CLEAR":
				if (room != null) {
					account.Balance += BetsOf (room, account).Sum (b => b.Chips);
					room.Bets.Remove (account);
				}
				PutPlay (answer, room, account);
				session.Send ("clear", answer);
				return;
			case "PRINTER_DOUBLE":
				List<Bet> doubled = room == null ? new List<Bet> () : BetsOf (room, account);
				int more = doubled.Sum (b => b.Chips);
				if (room == null || !room.Open || more == 0 || more > account.Balance) {
					session.Send ("bet_error", answer);
					return;
				}
				account.Balance -= more;
				SFSArray seats = new SFSArray ();
				foreach (Bet b in doubled) {
					b.Chips *= 2;
					SFSObject s = new SFSObject ();
					s.PutUtfString ("seat", b.Seat);
					s.PutInt ("chips", b.Chips);
					seats.AddSFSObject (s);
				}
				answer.PutSFSArray ("seats", seats);
				PutPlay (answer, room, account);
				session.Send ("double", answer);
				return;
			case "PRINTER_CLAIM_TICKET":
				Ticket ticket = TicketOf (account, p);
				long claimed = 0;
				if (ticket != null && ticket.Claimed && !ticket.Cancelled) {
					claimed = 1;
				} else if (ticket != null && ticket.Claimable) {
					Claim (ticket);
					claimed = ticket.Id;
				}
				answer.PutLong ("ticket_id", claimed);
				answer.PutLong ("balance", account.Balance);
				session.Send ("claim_ticket", answer);
				return;
			case "PRINTER_DELETE":
				Ticket cancel = TicketOf (account, p);
				long cancelled = 0;
				if (cancel != null && cancel.Result == null && !cancel.Cancelled) {
					cancel.Cancelled = true;
					account.Balance += cancel.Played;
					cancelled = cancel.Id;
				}
				answer.PutLong ("ticket_id", cancelled);
				answer.PutLong ("balance", account.Balance);
				session.Send ("delete", answer);
				return;
			case "PRINTER_AUTO_CLAIM":
				account.AutoClaim = p.GetBool ("auto_claim");
				answer.PutBool ("auto_claim", account.AutoClaim);
				session.Send ("auto_claim", answer);
				return;
			case "PRINTER_CLAIM_TODAY_TICKETS":
				DateTime from = Day (p.GetLong ("from_date")), to = Day (p.GetLong ("to_date"));
				foreach (Ticket t in tickets.Where (t => t.Owner == account && room != null && t.Game.Code == room.Game.Code && t.Claimable
						&& t.Time.Date >= from && t.Time.Date <= to)) {
					Claim (t);
				}
				answer.PutLong ("balance", account.Balance);
				session.Send ("claim_today_tickets", answer);
				return;
			case "PRINTER_CHANGE_PASSWORD":
				string newPassword = p.GetText ("new_password");
				if (p.GetText ("old_password") == account.Password && !string.IsNullOrEmpty (newPassword)) {
					account.Password = newPassword;
					session.Send ("password_change_success", answer);
				} else {
					session.Send ("password_change_invalid", answer);
				}
				return;
			case "PRINTER_NEVER_EXPIRE_SESSION":
				return;
			}
		}

		List<Bet> BetsOf (GameRoom room, Account account)
		{
			if (!room.Bets.ContainsKey (account)) {
				room.Bets [account] = new List<Bet> ();
			}
			return room.Bets [account];
		}

		void PutPlay (SFSObject answer, GameRoom room, Account account)
		{
			answer.PutInt ("balance", account.Balance);
			answer.PutInt ("inplay", room == null ? 0 : BetsOf (room, account).Sum (b => b.Chips));
		}

		Ticket TicketOf (Account account, ISFSObject p)
		{
			long id = p.ContainsKey ("ticket_id") ? p.GetLong ("ticket_id") : 0;
			return tickets.FirstOrDefault (t => t.Id == id && t.Owner == account);
		}

		void Claim (Ticket ticket)
		{
			ticket.Claimed = true;
			ticket.Owner.Balance += ticket.Win;
		}

		// A client day: midnight of a day in ms since 1970, local time taken as if it were UTC.
		static DateTime Day (long ms)
		{
			return new DateTime (1970, 1, 1).AddMilliseconds (ms).Date;
		}

		SFSObject Init (GameRoom room, Account account)
		{
			SFSObject init = new SFSObject ();
			init.PutInt ("id", account.Id);
			init.PutBool ("psa", false);
			init.PutInt ("balance", account.Balance);
			init.PutInt ("inPlay", BetsOf (room, account).Sum (b => b.Chips));
			init.PutInt ("sec", room.Open ? (int)Math.Ceiling (Math.Max (0, (room.BetEnd - DateTime.Now).TotalSeconds)) : 0);
			init.PutInt ("spin_no", room.SpinNo);
			init.PutSFSArray ("result", LuckyNos (room));
			PutRound (init, room);
			init.PutBool ("power_spin_mode", false);
			SFSArray prizes = new SFSArray ();
			foreach (KeyValuePair<int, int> prize in room.Game.PrizeChips ()) {
				SFSObject entry = new SFSObject ();
				entry.PutInt ("prize", prize.Value);
				entry.PutInt ("section", prize.Key);
				prizes.AddSFSObject (entry);
			}
			init.PutSFSArray ("prize_chips", prizes);
			init.PutBool ("started", room.Open);
			init.PutBool ("auto_claim", account.AutoClaim);
			return init;
		}

		// rules, limits, game_id and next_spin: shared by init and reset.
		void PutRound (SFSObject message, GameRoom room)
		{
			message.PutText ("rules", room.Game.Rules);
			message.PutInt ("single_bet_limit", 10000);
			message.PutInt ("double_bet_limit", 5000);
			message.PutInt ("triple_bet_limit", 1000);
			message.PutLong ("game_id", room.GameId);
			message.PutText ("next_spin", Stamp (room.DrawEnd));
		}

		SFSArray LuckyNos (GameRoom room)
		{
			SFSArray list = new SFSArray ();
			foreach (Draw draw in room.Draws.Take (10)) {
				SFSObject entry = new SFSObject ();
				entry.PutText ("lucky_no", draw.LuckyNo);
				entry.PutInt ("bonus", 1);
				entry.PutText ("time", Stamp (draw.Time));
				list.AddSFSObject (entry);
			}
			return list;
		}

		// ---- rounds ----

		void Tick ()
		{
			while (!stopped) {
				lock (gate) {
					DateTime now = DateTime.Now;
					foreach (GameRoom room in rooms.Values) {
						if (stopped) {
							break;
						}
						if (room.Open && now >= room.BetEnd) {
							CloseBetting (room);
						} else if (!room.Open && !room.Drawn && now >= room.DrawEnd) {
							Result (room);
							room.Drawn = true;
						} else if (room.Drawn && now >= room.ShowEnd) {
							// The result stays on show for a while before the next round opens.
							NewRound (room);
							SFSObject reset = new SFSObject ();
							PutRound (reset, room);
							reset.PutInt ("spin_no", room.SpinNo);
							reset.PutInt ("sec", (int)Math.Ceiling (settings.RoundSeconds));
							foreach (Session session in InRoom (room.Name)) {
								session.Send ("reset", reset);
							}
						}
					}
				}
				Thread.Sleep (50);
			}
		}

		void NewRound (GameRoom room)
		{
			room.SpinNo++;
			room.GameId = 100000 + ++roundCount;
			room.Open = true;
			room.BetEnd = DateTime.Now.AddSeconds (settings.RoundSeconds);
			room.DrawEnd = room.BetEnd.AddSeconds (settings.RoundSeconds / 4);
			room.ShowEnd = room.DrawEnd.AddSeconds (settings.RoundSeconds / 4);
			room.Drawn = false;
			room.Bets.Clear ();
			room.RoundTickets.Clear ();
		}

		// Betting closes: each player's bets become a ticket.
		void CloseBetting (GameRoom room)
		{
			room.Open = false;
			foreach (Session session in InRoom (room.Name)) {
				session.Send ("stop_betting", new SFSObject ());
			}
			foreach (KeyValuePair<Account, List<Bet>> entry in room.Bets.Where (e => e.Value.Count > 0)) {
				Ticket ticket = new Ticket { Id = nextTicketId++, GameId = room.GameId, Owner = entry.Key, Game = room.Game, Bets = entry.Value,
					Time = DateTime.Now, SpinTime = Stamp (room.DrawEnd) };
				tickets.Add (ticket);
				room.RoundTickets.Add (ticket);
				SFSObject data = new SFSObject ();
				data.PutInt ("game_id", ticket.GameId);
				data.PutLong ("ticket_id", ticket.Id);
				data.PutText ("next_spin", ticket.SpinTime);
				data.PutText ("ticket_time", Stamp (ticket.Time));
				SFSArray seats = new SFSArray ();
				foreach (Bet bet in ticket.Bets) {
					SFSObject seat = new SFSObject ();
					seat.PutText ("seat", bet.Seat);
					seat.PutFloat ("chips", bet.Chips);
					seat.PutText ("groupId", bet.Group);
					seats.AddSFSObject (seat);
				}
				data.PutSFSArray ("seats", seats);
				SFSObject saved = new SFSObject ();
				saved.PutSFSObject ("bet_data", data);
				saved.PutLong ("ticket_id", ticket.Id);
				saved.PutText ("next_spin", ticket.SpinTime);
				foreach (Session session in InRoom (room.Name).Where (s => s.Account == entry.Key)) {
					session.Send ("bet_saved", saved);
				}
			}
			room.Bets.Clear ();
		}

		// The draw: a random outcome, each ticket's wins, and "lucky" to everyone in the room.
		void Result (GameRoom room)
		{
			Draw draw = new Draw { LuckyNo = room.Game.Outcomes [random.Next (room.Game.Outcomes.Count)], Code = room.Game.Code, Time = room.DrawEnd };
			room.Draws.Insert (0, draw);
			foreach (Ticket ticket in room.RoundTickets) {
				ticket.Result = draw.LuckyNo;
				foreach (Bet bet in ticket.Bets) {
					bet.Prize = ticket.Cancelled ? 0 : room.Game.Prize (bet.Seat, bet.Chips, draw.LuckyNo);
				}
				ticket.Win = ticket.Bets.Sum (b => b.Prize);
				if (ticket.Win > 0 && ticket.Owner.AutoClaim) {
					Claim (ticket);
				}
			}
			foreach (Session session in InRoom (room.Name)) {
				SFSObject lucky = new SFSObject ();
				lucky.PutInt ("psv", 1);
				lucky.PutText ("tc", draw.LuckyNo);
				lucky.PutInt ("gid", room.GameId);
				lucky.PutSFSArray ("lucky_nos", LuckyNos (room));
				List<Ticket> own = room.RoundTickets.Where (t => t.Owner == session.Account && !t.Cancelled).ToList ();
				if (own.Count > 0) {
					lucky.PutInt ("bet", own.Sum (t => t.Played));
				}
				List<Bet> won = own.SelectMany (t => t.Bets).Where (b => b.Prize > 0).ToList ();
				if (won.Count > 0) {
					lucky.PutInt ("win", won.Sum (b => b.Prize));
					string[] sections = { "single_bet_won", "double_bet_won", "triple_bet_won", "andhar_bet_won", "bahar_bet_won" };
					bool andarBahar = room.Game.Kind == Kind.AndarBahar || room.Game.Kind == Kind.AndarBaharCards;
					foreach (string section in sections.Take (andarBahar ? 5 : 3)) {
						lucky.PutInt (section, won.Where (b => room.Game.Section (b.Seat) == section).Sum (b => b.Prize));
					}
					lucky.PutInt ("balance", session.Account.Balance);
				}
				session.Send ("lucky", lucky);
			}
		}
	}
}
